using System;
using UnityEngine;

namespace PriroVan
{
	/// <summary>
	/// Debug stats overlay
	/// </summary>
	public class Stats : MonoBehaviour
	{
		/// <summary>
		/// Cooldown interval before starting session
		/// </summary>
		public float counter = 5.0f;

		/// <summary>
		/// Interval to track session stats
		/// </summary>
		public float duration = 15.0f;

		/// <summary>
		/// Interval to check framerate and memory
		/// </summary>
		public float tickInterval = 0.5f;

		/// <summary>
		/// Is measuring enabled?
		/// </summary>
		protected bool isRecording;

		/// <summary>
		/// Current interval countdown
		/// </summary>
		protected float intervalCounter;

		/// <summary>
		/// Amount of frames accumulated
		/// </summary>
		protected float framesAccumulated;

		/// <summary>
		/// Amount of frames processed
		/// </summary>
		protected int intervalFrames;
		
		/// <summary>
		/// Total measurements taken
		/// </summary>
		protected int totalTicks;
		
		/// <summary>
		/// Amount of total FPS
		/// </summary>
		protected float totalFPS;
		
		/// <summary>
		/// Lowest FPS value
		/// </summary>
		protected float lowFPS;
		
		/// <summary>
		/// Highest FPS value
		/// </summary>
		protected float highFPS;
		
		/// <summary>
		/// Amount of total memory used
		/// </summary>
		protected long totalMemory;
		
		/// <summary>
		/// Lowest memory reading (starts at 2GB)
		/// </summary>
		protected long lowMemory;
		
		/// <summary>
		/// Highest memory reading
		/// </summary>
		protected long highMemory;
		
		/// <summary>
		/// Manage session timings
		/// </summary>
		protected virtual void Update()
		{
			// Waits counter seconds (5 by default), then records. Every duration seconds (15 by
			// default) it logs the finished session and starts a new one.
			this.counter -= Time.deltaTime;

			if(this.counter <= 0.0f)
			{
				if(this.isRecording)
				{
					// The first expiry only starts recording. Later expiries report the session
					// that just ended.
					UnityEngine.Debug.Log("Average FPS:" + this.totalFPS / this.totalTicks + " Low FPS:" + this.lowFPS + " High FPS:" + this.highFPS);
					UnityEngine.Debug.Log("Average Memory:" + this.totalMemory / this.totalTicks + " Low Memory:" + this.lowMemory + " High Memory:" + this.highMemory);
				}
				
				this.intervalCounter = this.framesAccumulated = this.totalFPS = this.highFPS = this.totalMemory = this.highMemory = this.totalTicks = this.intervalFrames = 0;
				// Starts at Infinity so the first tick always sets lowFPS.
				this.lowFPS = Mathf.Infinity;
				// int.MaxValue (about 2 GB) makes the first reading replace it.
				this.lowMemory = int.MaxValue;
				this.isRecording = true;
				
				this.counter = this.duration;
			}
			else if(this.isRecording)
			{
				this.intervalCounter -= Time.deltaTime;
				// timeScale over deltaTime is this frame's rate. For example, a deltaTime of 0.02
				// at timeScale 1 gives 50. A tick averages these over its frames.
				this.framesAccumulated += (Time.timeScale / Time.deltaTime);
				++this.intervalFrames;
				
				// intervalCounter starts at 0, so the first tick fires on the first recorded
				// frame, from a single sample.
				if(this.intervalCounter <= 0.0f)
				{
					this.intervalCounter = this.tickInterval;
					float tFPS = this.framesAccumulated / this.intervalFrames;
					
					if(tFPS > this.highFPS)
					{
						this.highFPS = tFPS;
					}
					if(tFPS < this.lowFPS)
					{
						this.lowFPS = tFPS;
					}
					
					// Passing true forces a garbage collection before each reading, every
					// tickInterval seconds. The reading covers the managed heap only.
					long tMemory = System.GC.GetTotalMemory(true);
					
					if(tMemory > this.highMemory)
					{
						this.highMemory = tMemory;
					}
					if(tMemory < this.lowMemory)
					{
						this.lowMemory = tMemory;
					}
					
					this.framesAccumulated = this.intervalFrames = 0;
					
					this.totalFPS += tFPS;
					this.totalMemory += tMemory;
					
					++this.totalTicks;
				}
			}
		}
	}
}
