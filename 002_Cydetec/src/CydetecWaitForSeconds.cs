/*
 * Holds a wait duration in seconds, set by the constructor and changeable afterwards.
 */
using UnityEngine;

namespace Cydetec
{
    public class CydetecWaitForSeconds
    {
        public float WaitTime { get; set; }

        public CydetecWaitForSeconds(float time)
        {
            WaitTime = time;
        }
    }
}
