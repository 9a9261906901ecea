using System;
using System.Collections.Generic;

using UnityEngine;

using LanleVik.Profiles;

namespace LanleVik
{
	[Serializable]
	/// <summary>
	/// Default and max tools. Match this with the lanleVik.Profile classes
	/// </summary>
	public struct DefaultAndMaxTools
	{
		/// <summary>
		/// Upper bound on how many of this tool may exist at once; e.g. drum allows 4.
		/// </summary>
		public int maxCountAllowed;
		/// <summary>
		/// How many are placed at start; e.g. drum starts with 3.
		/// </summary>
		public int startingCount;

		public DefaultAndMaxTools(int maxCountAllowed, int startingCount)
		{
			this.maxCountAllowed = maxCountAllowed;
			this.startingCount = startingCount;
		}
	}

	/// <summary>
	/// Midi channels here are zero-based indexes 0–15, shown to users as 1–16, matching the
	/// 16-channel note map in GameFileManager.
	/// </summary>
	public static class DefaultSettings
	{
		public static int defaultDolbySphereOnStart = 5;

		/// <summary>
		/// The starting number of and max number of allowable tools.
		/// </summary>
		public static Dictionary<InteractableType, DefaultAndMaxTools> MaxAllowedInteractablePerType = new Dictionary<InteractableType, DefaultAndMaxTools>()
		{
			{ InteractableType.bff, new DefaultAndMaxTools(3, 1) },
			{ InteractableType.fxCube, new DefaultAndMaxTools(3, 1) },
			{ InteractableType.drum, new DefaultAndMaxTools(4, 3) },
			{ InteractableType.eq, new DefaultAndMaxTools(1, 1) },
			{ InteractableType.spatialMixer, new DefaultAndMaxTools(1, 1) },
			{ InteractableType.console, new DefaultAndMaxTools(1, 1) },
			{ InteractableType.dolbyBox, new DefaultAndMaxTools(1, 1) },
			{ InteractableType.pluginTablet, new DefaultAndMaxTools(1, 1) },
			{ InteractableType.spectralizer, new DefaultAndMaxTools(1, 1) },
		};

		/// <summary>
		/// The indicator positive color.
		/// </summary>
		public static Color IndicatorPositiveColor = new Color(0.0f, 192.0f/255.0f, 139.0f/255.0f, 1);
		/// <summary>
		/// The indicator negative color.
		/// </summary>
		public static Color IndicatorNegativeColor = new Color(206.0f/255.0f, 73.0f/255.0f, 73.0f/255.0f, 1);
		/// <summary>
		/// The indicator neutral color.
		/// </summary>
		public static Color IndicatorNeturalColor = new Color(0.5f, 0.5f, 0.5f, 1);

		/// <summary>
		/// The drum midi channel index is always 0. Which is virutally midi channel 1 to end-users
		/// </summary>
		public static int drumMidiChannel = 0;

		/// <summary>
		/// If you want to disable a tool midi channel, assign this value.
		/// </summary>
		public static int NullMidiChannel = -1;

		/// <summary>
		/// The dolby channel index is always 1. Which is virtually midi channel 2 to end-users
		/// </summary>
		public static int DolbyChannel = 1;

		/// <summary>
		/// Default assigned midi channels when adding a new tool
		/// </summary>
		public static Dictionary<int, int> defaultMidiChannelGroupOne = new Dictionary<int,int>()
		{
			{0, 1}, 
			{1, 2}, 
			{2, 3}, 
			{3, 4}, 
			{4, 5}, 
		};
		/// <summary>
		/// The default midi channel group two.
		/// </summary>
		public static Dictionary<int, int> defaultMidiChannelGroupTwo = new Dictionary<int,int>()
		{
			{0, 6}, 
			{1, 7}, 
			{2, 8}, 
			{3, 9}, 
			{4, 10}, 
		};
		/// <summary>
		/// The default midi channel group three.
		/// </summary>
		public static Dictionary<int, int> defaultMidiChannelGroupThree = new Dictionary<int,int>()
		{
			{0, 11}, 
			{1, 12}, 
			{2, 13}, 
			{3, 14}, 
			{4, 15}, 
		};

		/// <summary>
		/// The default hub osc port.
		/// </summary>
		public static int defaultHubOscPort = 8500;
		/// <summary>
		/// The default vr osc port.
		/// </summary>
		public static int defaultVrOscPort = 6000;

		/// <summary>
		/// Get the maxium number of tools allowed by type
		/// </summary>
		/// <returns>The max count by type.</returns>
		/// <param name="type">Tool type</param>
		public static int GetMaxCountByType(InteractableType type)
		{
			// Throws KeyNotFoundException for a type not listed in MaxAllowedInteractablePerType,
			// so every new tool type needs an entry there.
			return MaxAllowedInteractablePerType[type].maxCountAllowed;
		}

		/// <summary>
		/// Gets the default tool settings information for a given tool type.
		/// </summary>
		/// <returns>The default setting info.</returns>
		/// <param name="type">Tool type.</param>
		/// <param name="newToolIndex">New tool index.</param>
		public static SettingsInfo GetDefaultSettingInfo(InteractableType type, int newToolIndex)
		{
			// Types without their own info class get a plain SettingsInfo carrying a display name.
			// Unlisted types return null, so callers must check the result.
			switch(type)
			{
				case InteractableType.bff:
					return new MidiBffInfo(newToolIndex);
				case InteractableType.spatialMixer:
					return new SettingsInfo(type, newToolIndex, "Spatial Mixer");
				case InteractableType.eq:
					return new MidiEqInfo(newToolIndex);
				case InteractableType.drum:
					return new MidiDrumInfo(newToolIndex);
				case InteractableType.fxCube:
					return new MidiFxInfo(newToolIndex);
				case InteractableType.console:
					return new SettingsInfo(type, newToolIndex, "Console");
				case InteractableType.dolbyBox:
					return new DolbyATMOSInfo(newToolIndex);
				case InteractableType.pluginTablet:
					return new SettingsInfo(type, newToolIndex, "PluginTablet");
				case InteractableType.spectralizer:
					return new SettingsInfo(type, newToolIndex, "Spectralizer");
				default:
					return null;
			}

		}

	}
}
