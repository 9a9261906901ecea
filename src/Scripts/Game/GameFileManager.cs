/*
 * Persists the app-wide game data and the per-session data with one BinaryFormatter restricted by
 * DataFileBinder, and rebuilds lookup tables that route MIDI notes to tools and Dolby spheres.
 * Sessions live as "<name>.crs" files in the persistent data path, and game data lives in one
 * fixed file. The session name "CRTS" stands for the in-memory session and never touches disk.
 * Each load, and each save with session data present, ends in UpdateMidiMaps, so the Check and Get
 * lookups reflect the session state at that call. ClearAccountInfo and UpdatePlayerInfo
 * dereference gameData, so game data must be loaded first.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;
using UnityEngine.Networking;

using LanleVik.Profiles;

namespace LanleVik
{
	public static class GameFileManager
	{
		/// <summary>
		/// Raised after a session file deserializes, with that session's name; it is not raised for
		/// a "CRTS" reset, a missing file or a failed read.
		/// </summary>
		public delegate void OnSessionLoadEvent(string currentSessionName);
		public static event OnSessionLoadEvent OnSessionLoadEvt;

		/// <summary>
		/// Raised only when a session file was written without an exception.
		/// </summary>
		public delegate void OnSessionSavedEvent(string currentSessionName);
		public static event OnSessionSavedEvent OnSessionSavedEvt;

		/// <summary>
		/// Raised when SaveSessionData takes the "CRTS" branch, marking edits that are not yet in
		/// any file.
		/// </summary>
		public delegate void OnSessionModifiedEvent();
		public static event OnSessionModifiedEvent OnSessionModifiedEvt;


		/// <summary>
		/// Indexed [channel, note] over 16 channels and 128 note numbers. A cell stays null until
		/// some tool binds that note, then holds every MidiMap bound to it.
		/// </summary>
		public static MidiMaps[,] MidiNoteMap = new MidiMaps[16, 128];
		/// <summary>
		/// Maps a channel to one (tool type, tool index) pair per tool that has a notes array on
		/// that channel.
		/// </summary>
		public static Dictionary<int, List<Tuple<InteractableType, int>>> MidiChannelUsageMap = new Dictionary<int, List<Tuple<InteractableType, int>>>();
		/// <summary>
		/// Inbound Dolby routing: maps a note to every (sphere uid, note index) that uses it.
		/// </summary>
		public static Dictionary<NoteOctavesEnum, List<DolbyMidiMap>> DolbyInboundMidiMapDict = new Dictionary<NoteOctavesEnum, List<DolbyMidiMap>>();
		/// <summary>
		/// Outbound Dolby routing: maps a sphere uid to its note index and then to the note.
		/// </summary>
		public static Dictionary<string, Dictionary<int, NoteOctavesEnum>> DolbyOutBoundMidiMapDict = new Dictionary<string, Dictionary<int, NoteOctavesEnum>>();
		/// <summary>
		/// Maps a sphere uid to its display name; UpdateDolbyMidiMaps does not clear it, so entries
		/// are only added or overwritten.
		/// </summary>
		public static Dictionary<string, string> DolbyTrackName = new Dictionary<string, string>();


		/// <summary>
		/// A single formatter is shared by all reads and writes; its binder limits which types
		/// deserialization may create.
		/// </summary>
		private static BinaryFormatter bf = new BinaryFormatter { Binder = new DataFileBinder() };
		private static List<string> duplicateNames = new List<string>();
		/// <summary>
		/// Reused buffer for GenerateRandomUID, cleared at the start of each call.
		/// </summary>
		private static StringBuilder stringBuilder = new StringBuilder();
		private static System.Random randomGenerator = new System.Random();

		public static GameData gameData;
		public static SessionData sessionData;
		/// <summary>
		/// Name of the session file last saved or loaded, without ".crs"; null or empty means the
		/// default in-memory session.
		/// </summary>
		private static string currentLoadedPresistentSessionName;
		/// <summary>
		/// Set by "CRTS" saves and cleared by a successful file save or load.
		/// </summary>
		private static bool ThereAreUnSavedChanges;
		/// <summary>
		/// Set by UpdatePlayerInfo and cleared by ClearAccountInfo; it lives only in memory, not in
		/// the game data file.
		/// </summary>
		public static bool loggedIn;

		/// <summary>
		/// Lets the formatter build only the types that the data file and the sessions hold; any other type fails the load.
		/// </summary>
		private sealed class DataFileBinder : SerializationBinder
		{
			/// <summary>
			/// Exact non-generic types the formatter may build; the enums used inside the session
			/// data are listed next to the classes.
			/// </summary>
			private static readonly HashSet<Type> dataTypes = new HashSet<Type>
			{
				typeof(GameData), typeof(PlayerInfo), typeof(MidiConnectionInfo), typeof(SessionData), typeof(InteractablePositionRotation),
				typeof(SettingsInfo), typeof(MidiDrumInfo), typeof(MidiFxInfo), typeof(MidiBffInfo), typeof(MidiEqInfo),
				typeof(DolbyATMOSInfo), typeof(DolbyATMOSphereInfo), typeof(InteractableType), typeof(NoteOctavesEnum),
				typeof(ForieroEngine.MIDIUnified.CommandEnum), typeof(string)
			};
			/// <summary>
			/// Allowed open generic definitions, matched by full name with the arity suffix; their
			/// type arguments are checked separately.
			/// </summary>
			private static readonly HashSet<string> collectionTypes = new HashSet<string>
			{
				"System.Collections.Generic.Dictionary`2", "System.Collections.Generic.KeyValuePair`2", "System.Collections.Generic.List`1",
				"System.Collections.Generic.GenericEqualityComparer`1", "System.Collections.Generic.EnumEqualityComparer`1"
			};

			/// <summary>
			/// The formatter calls this for every type named in the stream. Throwing aborts
			/// Deserialize, and the load methods catch that and fall back to new data.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				// The name is resolved first so the check runs on the real Type; a name that does
				// not resolve is rejected the same way as a disallowed one.
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if(type == null || !IsDataType(type))
				{
					throw new SerializationException("Type not allowed in a data file: " + typeName);
				}
				return type;
			}

			private static bool IsDataType(Type type)
			{
				// An array is allowed when its element type is, e.g. MidiDrumInfo[] passes, and
				// int[][] passes by recursing down to int.
				if(type.IsArray)
				{
					return IsDataType(type.GetElementType());
				}
				if(type.IsGenericType)
				{
					// A generic type must come from the core library assembly, have a listed
					// definition and have only allowed arguments. Dictionary<string, List<int>>
					// passes; List<Vector3> fails because Vector3 is not listed.
					return type.Assembly == typeof(object).Assembly && collectionTypes.Contains(type.GetGenericTypeDefinition().FullName)
						&& Array.TrueForAll(type.GetGenericArguments(), IsDataType);
				}
				// Any primitive such as int, float or bool passes without being listed.
				return type.IsPrimitive || dataTypes.Contains(type);
			}
		}


		/// <summary>
		/// True when a file named exactly "&lt;newSessionName&gt;.crs" exists in the persistent
		/// data path. The comparison is ordinal, so "Mix" and "mix" differ.
		/// </summary>
		public static bool AreThereDuplicateNames(string newSessionName)
		{
			var dir = new DirectoryInfo( Application.persistentDataPath ).GetFiles();
			duplicateNames.Clear();
			bool hasBeenFound = false;
			foreach(var file in dir)
			{
				if( file.Extension == ".crs" && file.Name == newSessionName + ".crs")
				{
					hasBeenFound = true;
				}
			}
			if(hasBeenFound)
			{
				return true;
			}
			return false;
		}

		public static bool AreThereUnSavedChanges()
		{
			return ThereAreUnSavedChanges;
		}

		/// <summary>
		/// With includeExtension, a current name of "Mix" becomes "Mix.crs".
		/// </summary>
		public static string GetCurrentSessionName(bool includeExtension)
		{
			if(includeExtension)
			{
				return currentLoadedPresistentSessionName + ".crs";
			}
			return currentLoadedPresistentSessionName;
		}

		/// <summary>
		/// Both null (nothing loaded yet) and empty (after a "CRTS" load) count as the default
		/// session.
		/// </summary>
		public static bool IsCurrentSessionDefaultSession()
		{
			if(string.IsNullOrEmpty(currentLoadedPresistentSessionName))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Replaces the current session with an empty one before writing, so the new file starts
		/// blank.
		/// </summary>
		public static bool SaveBrandNewSession(string sessionName)
		{
			sessionData = new SessionData();
			return SaveSessionData(sessionName);
		}

		/// <summary>
		/// Returns false without writing when no named session is current, because there is no file
		/// name to save over.
		/// </summary>
		public static bool SaveOverCurrentSession()
		{
			if(IsCurrentSessionDefaultSession())
			{
				return false;
			}
			return SaveSessionData( currentLoadedPresistentSessionName );
		}

		/// <summary>
		/// "CRTS" is the default argument, so a call with no argument records in-memory changes
		/// instead of writing a file.
		/// </summary>
		public static bool SaveSessionData( string sessionName = "CRTS" )
		{
			if(sessionData == null)
			{
				if( UnityEngine.Debug.isDebugBuild )
				{
					UnityEngine.Debug.LogError("cant save Session data, because it is empty");
				}
				return false;
			}

			// This branch does not touch disk: it flags unsaved changes, notifies listeners and
			// rebuilds the lookup maps from the edited session.
			if( sessionName == "CRTS" )
			{
				ThereAreUnSavedChanges = true;
				if( OnSessionModifiedEvt != null )
				{
					OnSessionModifiedEvt();
				}
				UpdateMidiMaps();
				return true;
			}

			FileStream file;
			string fileName = sessionName + ".crs";
			// File.Create overwrites any existing file of that name.
			file = File.Create(Application.persistentDataPath + "/" + fileName);


			bool hasSucceeded = false;
			Debug.Log("App DataPath: " + Application.persistentDataPath);
			try
			{
				// The current name and the unsaved flag change only after serialization succeeds,
				// so a failed write keeps the previous current name.
				bf.Serialize(file, sessionData);
				currentLoadedPresistentSessionName = sessionName;
				ThereAreUnSavedChanges = false;
				hasSucceeded = true;
			}
			catch (Exception e)
			{
				Debug.LogError("failed to save session data " + e);
				hasSucceeded = false;
			}
			// The stream is closed in both outcomes before any event fires.
			file.Close();

			if(hasSucceeded)
			{
				if( OnSessionSavedEvt != null )
				{
					OnSessionSavedEvt(currentLoadedPresistentSessionName);
				}
			}

			// The maps rebuild even after a failed write, because sessionData in memory still
			// holds the edited state.
			UpdateMidiMaps();
			return hasSucceeded;
		}



		public static bool LoadSessionData( string sessionName = "CRTS" )
		{
			// "CRTS" resets to a fresh empty session and sets the current name to empty, which
			// makes it the default session.
			if(sessionName == "CRTS")
			{
				sessionData = new SessionData();
				currentLoadedPresistentSessionName = "";
				UpdateMidiMaps();
				return true;
			}
			string fileName = sessionName + ".crs";


			bool hasSucceeded;
			// A missing file gives an empty session and returns false, without raising
			// OnSessionLoadEvt.
			if( File.Exists(Application.persistentDataPath + "/" + fileName) )
			{
				FileStream file = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Open);
				try
				{
					// A type outside DataFileBinder's lists throws here; the catch then swaps in
					// an empty session, so sessionData is not left holding a partial result.
					sessionData = (SessionData)bf.Deserialize(file);
					currentLoadedPresistentSessionName = sessionName;
					ThereAreUnSavedChanges = false;
					if( OnSessionLoadEvt != null )
					{
						OnSessionLoadEvt(currentLoadedPresistentSessionName);
					}
					hasSucceeded = true;
				}
				catch (Exception e)
				{
					sessionData = new SessionData();
					Debug.LogError("Failed to read session file " + fileName + " " + e);
					hasSucceeded = false;
				}
				file.Close();
			}
			else
			{
				sessionData = new SessionData();
				hasSucceeded = false;
			}
			// Runs on every path so the maps match whatever sessionData now holds.
			UpdateMidiMaps();
			return hasSucceeded;
		}

		/// <summary>
		/// Saves the gam edata and the default session.
		/// </summary>
		public static void Save()
		{
			// Game data is written to its file. The argument-less SaveSessionData call takes the
			// "CRTS" branch, so the session is only flagged as modified, not written.
			SaveGameData();
			SaveSessionData();
		}

		/// <summary>
		/// Saves the game data.
		/// </summary>
		private static void SaveGameData()
		{
			if(gameData == null)
			{
				Debug.LogError("cant save game data, because it is empty");
				return;
			}

			// One fixed file, overwritten on each save.
			FileStream file = File.Create(Application.persistentDataPath + "/ControlRoom-data.gd");

			bf.Serialize(file, gameData);
			file.Close();
		}

		/// <summary>
		/// Loads the game data and the default session.
		/// </summary>
		public static void Load()
		{
			// The session part resets to an empty default session through the "CRTS" branch rather
			// than reading a file.
			LoadGameData();
			LoadSessionData();
		}

		/// <summary>
		/// Loads the game data.
		/// </summary>
		public static void LoadGameData()
		{
			// A missing or unreadable file yields a fresh GameData, so gameData is non-null after
			// this call.
			if(File.Exists(Application.persistentDataPath + "/ControlRoom-data.gd"))
			{
				FileStream file = File.Open(Application.persistentDataPath + "/ControlRoom-data.gd", FileMode.Open);
				try
				{
					gameData = (GameData)bf.Deserialize(file);
				}
				catch (Exception e)
				{
					gameData = new GameData();
					Debug.LogError("Failed to read saved game file ControlRoom-data.gd");
				}
				file.Close();
			}
			else
			{
				gameData = new GameData();	
			}


		}

		/// <summary>
		/// Updates the midi map so the web client and midiService understands whats bound to what. 
		/// </summary>
		private static void UpdateMidiMaps()
		{
			// Both maps are wiped first, so bindings from an earlier session or edit do not
			// linger.
			Array.Clear(MidiNoteMap, 0, MidiNoteMap.Length);
			MidiChannelUsageMap.Clear();
			// Maps tool type to tool index to settings; only MidiAssignable settings with a notes
			// array are mapped.
			Dictionary<InteractableType, Dictionary<int, SettingsInfo>> settingsMap = sessionData.GetInteractableInfo();
			/// updates and maps different tools settings
			foreach(var rootKVP in settingsMap)
			{
				foreach(var srtKVP in rootKVP.Value)
				{
					var settings = srtKVP.Value;
					if(settings.MidiAssignable)
					{
						InteractableType toolType = settings.type;
						int toolIndex = settings.toolIndex;
						int midiChannel = settings.midiChannel;
						/// below is standard tool. but midi setting based ones shouldnt require this because they have optional buttons, thus may not have a note.
						if(settings.notes != null)
						{
							// Note index i pairs notes[i] with labels[i], so labels must be at
							// least as long as notes.
							for(int noteIndex = 0; noteIndex < settings.notes.Length; noteIndex++)
							{
								NoteOctavesEnum noteEnum = settings.notes[noteIndex];
								MidiMap map = new MidiMap(toolType, toolIndex, noteIndex, settings.name, settings.labels[noteIndex]);
								// Example: two tools on channel 2 that both use note 60 share one
								// MidiMaps cell, and CheckMidiCCDuplicate(2, 60) then returns 2.
								if(MidiNoteMap[ midiChannel, (int)noteEnum ] == null)
								{
									MidiNoteMap[ midiChannel, (int)noteEnum ] = new MidiMaps(map);
								}
								else
								{
									MidiNoteMap[ midiChannel, (int)noteEnum ].Add(map);
								}

							}
							// The pair is added once per tool after its notes, even when the notes
							// array is empty.
							if(!MidiChannelUsageMap.ContainsKey(midiChannel))
							{
								MidiChannelUsageMap.Add(midiChannel, new List<Tuple<InteractableType, int>>());
							}
							MidiChannelUsageMap[midiChannel].Add(new Tuple<InteractableType, int>(toolType, toolIndex));
						}
						
					}
				}
			}
			// The Dolby maps are rebuilt last, from the same sessionData.
			UpdateDolbyMidiMaps();
		}

		/// <summary>
		/// Updates the dolby midi maps.
		/// </summary>
		private static void UpdateDolbyMidiMaps()
		{
			// Both maps are cleared before refilling because MapOutboundDolbyDict uses
			// Dictionary.Add, which would throw on a note index already present.
			DolbyInboundMidiMapDict.Clear();
			DolbyOutBoundMidiMapDict.Clear();

			// Each sphere's notes go into both directions; the sphere uid keys the outbound map
			// and the track names.
			DolbyATMOSInfo settingsInfo = sessionData.GetDolbySettingInfo();
			foreach(var sphere in settingsInfo.spheres)
			{
				MapDolbyTracknameDict(sphere);

				for(int i = 0; i < sphere.notes.Length; i++)
				{
					MapInboundDolbyDict(sphere, i);
					MapOutboundDolbyDict(sphere, i);
				}
			}
		}

		/// <summary>
		/// Maps the dolby tracknamedicts so the app can easily find the track names.
		/// </summary>
		/// <param name="sphere">Sphere.</param>
		public static void MapDolbyTracknameDict(DolbyATMOSphereInfo sphere)
		{
			// Adds or overwrites, so a renamed sphere shows its new name.
			if( !DolbyTrackName.ContainsKey(sphere.uid) )
			{
				DolbyTrackName.Add(sphere.uid, sphere.name );
			}
			else
			{
				DolbyTrackName[sphere.uid] = sphere.name;
			}
		}

		/// <summary>
		/// Maps the dolby outbound dictionaries, which are used when the program is sending midi to control dolby stuff.
		/// </summary>
		/// <param name="sphere">Sphere.</param>
		/// <param name="i">The index.</param>
		private static void MapOutboundDolbyDict(DolbyATMOSphereInfo sphere, int i)
		{
			if (!DolbyOutBoundMidiMapDict.ContainsKey(sphere.uid))
			{
				DolbyOutBoundMidiMapDict.Add(sphere.uid, new Dictionary<int, NoteOctavesEnum>());
			}
			// Keyed by note index within the sphere: a sphere with notes [n0, n1] maps 0 to n0 and
			// 1 to n1.
			DolbyOutBoundMidiMapDict[sphere.uid].Add(i, sphere.notes[i]);
		}

		/// <summary>
		/// Maps the dolby inbound midimap Dict
		/// </summary>
		/// <param name="sphere">Sphere.</param>
		/// <param name="i">The index.</param>
		private static void MapInboundDolbyDict(DolbyATMOSphereInfo sphere, int i)
		{
			// Several spheres may share a note, and each adds its (uid, index) to the same list.
			if (!DolbyInboundMidiMapDict.ContainsKey(sphere.notes[i]))
			{
				DolbyInboundMidiMapDict.Add(sphere.notes[i], new List<DolbyMidiMap>());
			}
			DolbyInboundMidiMapDict[sphere.notes[i]].Add(new DolbyMidiMap(sphere.uid, i));
		}

		/// <summary>
		/// Checks the midi duplicate notes
		/// </summary>
		/// <returns>How many are there</returns>
		/// <param name="channel">Channel.</param>
		/// <param name="ccnumber">Ccnumber.</param>
		public static int CheckMidiCCDuplicate(int channel, int ccnumber)
		{
			// Returns the number of bindings on that channel and note, or 0 when there are none;
			// the valid ranges are 0–15 and 0–127.
			if( MidiNoteMap[channel, ccnumber] == null )
			{
				return 0;
			}
			return MidiNoteMap[channel, ccnumber].Count();
		}

		/// <summary>
		/// Checks the midi channel for duplicates
		/// </summary>
		/// <returns>How many duplicates are in the channel</returns>
		/// <param name="channel">The channel.</param>
		/// <param name="type">Type of tool.</param>
		/// <param name="toolIndex">ToolIndex.</param>
		public static int CheckMidiChannelDuplicate(int channel, InteractableType type, int toolIndex)
		{
			// Returns how many tools share the channel, except that a channel used only by the
			// queried tool counts as 0.
			if(!MidiChannelUsageMap.ContainsKey(channel))
			{
				return 0;
			}
			int count = MidiChannelUsageMap[channel].Count; 
			// Example: if channel 3 is used only by drum 0, the query (3, drum, 0) gives 0 and (3,
			// eq, 0) gives 1. With two users, every query gives 2.
			if( count == 1 )
			{
				if(MidiChannelUsageMap[channel][0].Item1 == type)
				{
					if(MidiChannelUsageMap[channel][0].Item2 == toolIndex)
					{
						return 0;
					}
				}
			}
			return count;

		}

		/// <summary>
		/// Gets the name of the dolby track name.
		/// </summary>
		/// <returns>The dolby track name.</returns>
		/// <param name="uid">Uid.</param>
		public static string GetDolbyTrackName(string uid)
		{
			// Returns null for a uid with no recorded name.
			if( DolbyTrackName.ContainsKey(uid) )
			{
				return DolbyTrackName[uid];
			}
			return null; 
		}

		/// <summary>
		/// Gets the dolby outbound midi note.
		/// </summary>
		/// <returns>The dolby outbound midi note.</returns>
		/// <param name="uid">Uid.</param>
		/// <param name="noteIndex">Note index.</param>
		public static int GetDolbyOutboundMidiNote(string uid, int noteIndex)
		{
			if( DolbyOutBoundMidiMapDict.ContainsKey(uid) )
			{
				if( DolbyOutBoundMidiMapDict[uid].ContainsKey(noteIndex) )
				{
					return (int)DolbyOutBoundMidiMapDict[uid][noteIndex];
				}
			}
			// -1 signals that the uid or the note index has no outbound mapping.
			return -1; 
		}

		/// <summary>
		/// Gets the dolby midi map.
		/// </summary>
		/// <returns>The dolby midi map.</returns>
		/// <param name="ccnote">Ccnote.</param>
		public static List<DolbyMidiMap> GetDolbyMidiMap(int ccnote)
		{
			// The raw number is cast to the enum without a range check; a note that no sphere uses
			// returns null.
			NoteOctavesEnum enumNote = (NoteOctavesEnum)ccnote;
			if( DolbyInboundMidiMapDict.ContainsKey( enumNote ) )
			{
				return DolbyInboundMidiMapDict[enumNote];
			}
			return null; 
		}

		/// <summary>
		/// Gets the dolby midi channel.
		/// </summary>
		/// <returns>The dolby midi channel.</returns>
		public static int GetDolbyMidiChannel()
		{
			// Reads the channel directly from the session's Dolby settings, not from the rebuilt
			// maps.
			return sessionData.GetDolbySettingInfo().midiChannel;
		}

		/// <summary>
		/// Clears the account info.
		/// </summary>
		public static void ClearAccountInfo()
		{
			// Replaces the player info with a blank one and writes the game data file at once.
			loggedIn = false;
			gameData.playerInfo = new PlayerInfo();
			SaveGameData();

		}

		/// <summary>
		/// Updates the player info.
		/// </summary>
		/// <param name="jsonString">Json string.</param>
		public static void UpdatePlayerInfo( string jsonString )
		{
			loggedIn = true;
			// JsonUtility fills PlayerInfo fields from matching JSON keys.
			gameData.playerInfo = JsonUtility.FromJson<PlayerInfo>(jsonString);

			DateTime currentDate = DateTime.UtcNow;
			currentDate = currentDate.AddMonths(1);

			// Expiry is one calendar month after the current UTC time, stored as whole seconds
			// since the Unix epoch; a 30-day month adds 2,592,000 seconds.
			gameData.playerInfo.expTimeStamp = (int)currentDate.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
			// Splits on commas with no trimming, so "a, b" gives "a" and " b".
			gameData.playerInfo.purchasedProductNames = gameData.playerInfo.productsString.Split(',');


			// Save writes the game data and flags the session as modified through the "CRTS" path.
			Save();
		}

		/// <summary>
		/// Generates the random UID.
		/// </summary>
		/// <returns>The random UID.</returns>
		public static string GenerateRandomUID()
		{
			// Builds a 5-character id, each character picked independently from 36 lowercase
			// letters and digits, for 36^5 = 60,466,176 possible values.
			stringBuilder.Clear();
			for(int i = 0; i < 5; i++)
			{
				stringBuilder.Append("abcdefghijklmnopqrstuvwxyz0123456789"[randomGenerator.Next(0, "abcdefghijklmnopqrstuvwxyz0123456789".Length)]);
			}
			return stringBuilder.ToString();
		}


	}
}
