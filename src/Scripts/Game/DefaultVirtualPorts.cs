/*
 * Keeps two fixed lists of port names, three inputs and three outputs. It hands the lists out
 * directly and tests whether a given port name contains any listed name.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace LanleVik
{
	public static class DefaultVirtualPorts
	{
		static List<string> VirtualInPorts = new List<string> 
		{
			"ControlRoom In 1",
			"ControlRoom In 2",
			"ControlRoom In 3"
		};

		static List<string> VirtualOutPorts = new List<string> 
		{
			"ControlRoom Out 1",
			"ControlRoom Out 2",
			"ControlRoom Out 3"
		};

		/// <summary>
		/// Returns the list object itself, not a copy, so a caller that edits it changes later
		/// results.
		/// </summary>
		public static List<string> GetVirtualInPorts()
		{
			return VirtualInPorts;
		}

		public static List<string> GetVirtualOutPorts()
		{
			return VirtualOutPorts;
		}

		public static bool IsPortVirtualInPort(string portName)
		{
			foreach(var port in VirtualInPorts)
			{
				// This is a substring match, so a longer name such as "ControlRoom In 10" also
				// matches "ControlRoom In 1".
				if(portName.Contains(port))
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsPortVirtualOutPort(string portName)
		{
			foreach(var port in VirtualOutPorts)
			{
				if(portName.Contains(port))
				{
					return true;
				}	
			}
			return false;
		}
	}
}
