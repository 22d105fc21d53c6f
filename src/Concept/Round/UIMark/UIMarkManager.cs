using System.Collections.Generic;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Round.UIMark
{
    /// <summary>
    /// Marks over world positions: a clone of MarkPrefab under this object for each shown mark,
    /// kept at its position's screen point.
    /// </summary>
    [Singleton]
    public class UIMarkManager : MonoBehaviour, IUIMarkManager
    {
        public RectTransform MarkPrefab;

        private readonly Dictionary<int, KeyValuePair<RectTransform, Vector3>> marks = new Dictionary<int, KeyValuePair<RectTransform, Vector3>>();
        private int lastId;

        public int ShowMark(UIMarkType type, Vector3 worldPosition)
        {
            var mark = Instantiate(MarkPrefab, transform);
            mark.GetComponent<Text>().text = type.ToString();
            marks.Add(++lastId, new KeyValuePair<RectTransform, Vector3>(mark, worldPosition));
            return lastId;
        }

        /// <summary>
        /// An unknown id is ignored.
        /// </summary>
        public void HideMark(int id)
        {
            if (!marks.TryGetValue(id, out var mark))
                return;
            Destroy(mark.Key.gameObject);
            marks.Remove(id);
        }

        private void LateUpdate()
        {
            var gameCamera = UnityEngine.Camera.main;
            foreach (var mark in marks.Values)
                mark.Key.anchoredPosition = gameCamera.WorldToScreenPoint(mark.Value);
        }
    }
}
