/*
 * Serializable value types that tie an interactable to its MIDI slot. MidiMap holds one card's
 * name, type, tool and note indexes and a label, MidiMaps keeps cards in the order they were
 * added, and DolbyMidiMap pairs a string uid with an index.
 */
using System;

using UnityEngine;
using System.Collections.Generic;

namespace LanleVik
{
    // A MIDI Card
    [Serializable()]
    public struct MidiMap
    {
        public string interactableName;
        public int toolIndex;
        public int noteIndex;
        public Profiles.InteractableType type;

        public string indexLabel;
        
        public MidiMap (Profiles.InteractableType type, 
                        int toolIndex, 
                        int noteIndex,
                        string name,
                        string label)
        {
            this.interactableName = name;
            this.type = type;
            this.toolIndex = toolIndex;
            this.noteIndex = noteIndex;
            this.indexLabel = label;            
        }
    }
    
    // One or more MIDI "cards"
    //
	[Serializable]
	public class MidiMaps  
	{
        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller's Add or Remove on it changes
        /// this object and what Count reports.
        /// </summary>
        public List<MidiMap> GetMaps() { return midiMaps; }
        List<MidiMap> midiMaps = new List<MidiMap>();
		
	    /// <summary>
	    /// Every MidiMaps starts with the one card given here, so Count is 1 right after
	    /// construction.
	    /// </summary>
	    public MidiMaps (MidiMap midiMap) 
        {
            Add(midiMap);
        }
        
        public void Add(MidiMap midiMap)
        {
            midiMaps.Add(midiMap);
        }
        
        public int Count() { return midiMaps.Count; }
    }
    
    [Serializable()]
    public struct DolbyMidiMap
    {
        public string uid;
        public int index;
    
        public DolbyMidiMap (string uid, int index)
        {
            this.uid = uid;
            this.index = index;
        }
        
    }
}
//namespace
