/*
 * Two structs pair a float time stamp with a single reading, or with separate left and right
 * readings.
 */
using UnityEngine;

namespace LanleVik.Utilities{
	public struct TimeStampedValue {
		public float timeStamp;
		public float value;
	    public TimeStampedValue(float timeStamp, float value) 
		{
			this.timeStamp = timeStamp;
	      	this.value = value;
	    }
	}

	public struct TimeStampedMeterValue {
		public float timeStamp;
		public float leftValue;
		public float rightValue;

	    /// <summary>
	    /// Arguments run time stamp, then left, then right.
	    /// </summary>
	    public TimeStampedMeterValue(float timeStamp, float leftValue, float rightValue) 
		{
			this.timeStamp = timeStamp;
	      	this.leftValue = leftValue;
	      	this.rightValue = rightValue;
	    }
	}
}
