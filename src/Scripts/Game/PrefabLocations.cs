/*
 * Holds the string paths of prefabs. One table maps each tool type to its settings-editing widget
 * and another maps each tool type to the tool itself; single fields hold paths for the player,
 * menus and other UI and manager prefabs. Only fxCube, drum, bff and eq have widget entries, so
 * indexing widgetPrefabMap with any other type throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using LanleVik.Profiles;
using SimpleTCP;

namespace LanleVik
{
	public static class PrefabLocations
	{
		/// <summary>
		/// Indicates the prefab location for given widget type in Enum. used for editing interactable settings. 
		/// </summary>
		public static Dictionary<InteractableType, string> widgetPrefabMap = new Dictionary<InteractableType, string>()
		{
			{InteractableType.fxCube, "GUI/FxMapArea"},
			{InteractableType.drum, "GUI/DrumMapArea"},
			{InteractableType.bff, "GUI/BffMapArea"},
			{InteractableType.eq, "GUI/EqMapArea"},
		};

		/// <summary>
		///  Indicates the prefab location for given interactable type in Enum. 
		/// </summary>
		public static Dictionary<InteractableType, string> interactablesPrefabMap = new Dictionary<InteractableType, string>()
		{
			{InteractableType.bff, "Interactables/BFFSet"},
			{InteractableType.spatialMixer, "Interactables/SpatialSphereBox"},
			{InteractableType.drum, "Interactables/HexDrumPads"},
			{InteractableType.eq, "Interactables/EQ"},
			{InteractableType.fxCube, "Interactables/XYZ Controller"},
			{InteractableType.console, "Interactables/Short Console"},
			{InteractableType.dolbyBox, "Interactables/Dolby/DolbySphereBox"},
			{InteractableType.pluginTablet, "Interactables/PluginTablet"},
			{InteractableType.spectralizer, "Interactables/Spectralizer"},
		};

		/// <summary>
		/// player prefab location
		/// </summary>
		public static string player = "Player/PlayerPrefab";

		/// <summary>
		/// menu prefab location
		/// </summary>
		public static string menu = "GUI/MainMenu";


		/// <summary>
		/// Path of a generic button prefab, kept outside the per-type tables.
		/// </summary>
		public static string button = "GUI/Button";

		public static string toolEditArea = "GUI/ToggleEditArea";

		public static string toolResetArea = "GUI/ToggleResetArea";

		/// <summary>
		/// Path of the area prefab used for news links.
		/// </summary>
		public static string newsLinkArea = "GUI/NewsLinkArea";

		public static string sceneLinkArea = "GUI/SceneButtonArea";

		/// <summary>
		/// The manager prefabs sit under "Managers/", separate from the "GUI/" prefabs.
		/// </summary>
		public static string lanleVikNetworkSwitcher = "Managers/LanleVik Network Switcher";

		public static string productText = "GUI/ProductText";

		public static string tutorialMenu = "GUI/Tutorial_GO";

		public static string debugLogger = "Managers/DebugLogger";


	}
}
