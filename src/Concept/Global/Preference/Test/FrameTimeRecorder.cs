/*
 * Stores Time.deltaTime once per frame in a list while recording is on. Recording starts on its
 * own from PostResolved, and StopRecord returns the list that holds the samples.
 */
using Brarorix.Injectro.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Global.Preference.Test
{
    public class FrameTimeRecorder : MonoBehaviour, IFrameTimeRecorder, IPostResolved
    {
        private bool isRecording = false;
        private List<float> framesTimeData = new List<float>();

        public void StartRecord()
        {
            if (isRecording) return;

            framesTimeData.Clear();
            isRecording = true;
        }

        public List<float> StopRecord()
        {
            // Returns null when no recording is running, including a second StopRecord in a row.
            if (!isRecording) return null;

            isRecording = false;
            // This is the recorder's own list, so the next StartRecord empties it for every caller
            // that still holds it.
            return framesTimeData;
        }

        public void PostResolved()
        {
            StartRecord();
        }

        private void Update()
        {
            if (isRecording)
                framesTimeData.Add(Time.deltaTime);
        }
    }
}
