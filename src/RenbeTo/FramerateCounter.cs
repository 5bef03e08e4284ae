/*
 * Counts the frames of the last second: each Update records a timestamp and drops stamps that are
 * one second old or older.
 */
using System;
using System.Collections.Generic;

namespace RenbeTo
{
    public class FramerateCounter
    {
        public float Framerate { get { return frames.Count; } }
        private Queue<DateTime> frames = new Queue<DateTime>();
        public void Update()
        {
            frames.Enqueue(DateTime.Now);
            while ((DateTime.Now - frames.Peek()).TotalSeconds >= 1) frames.Dequeue();
        }
    }
}
