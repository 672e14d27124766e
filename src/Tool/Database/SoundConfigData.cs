/*
 * Holds one sound entry: ID, SoundName, volume and remark.
 */
using UnityEngine;

namespace Tool.Database
{
    public class SoundConfigData
    {
        public int ID;
		public string SoundName;
		public float volume;
		public string remark;
    }
}
