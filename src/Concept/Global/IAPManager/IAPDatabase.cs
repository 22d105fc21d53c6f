/*
 * Asset holding the configured product list; GetIAPById returns the first entry whose Id matches,
 * or null when none matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Brarorix.Concept.Global.IAPManager
{
    public class IAPDatabase : ScriptableObject
    {
        public List<SingleIAP> IAPList;
        public IList<SingleIAP> GetInAppDatabase()
        {
            return IAPList;
        }

        public SingleIAP GetIAPById(string bundle)
        {
            return IAPList.FirstOrDefault(i => i.Id == bundle);
        }
    }
}
