/*
 * Collects the IDs of wrongly answered subjects from the system's wrong list, filtered by type,
 * and keeps a cursor into them. Moving or removing keeps that cursor within the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FThory{
public class FWrong{

    public List<string> subjects = new List<string>();
    public int currentIndex = 0;

    public FWrong( int type )
    {
        foreach( string id in FThorySystem.system_data.fdata_listwrong )
        {
            FSubject subject = FThorySystem.GetSubject( id );
            if( subject.type == type )
                subjects.Add( subject.ID );
            // A type of -1 takes every subject, whatever its type.
            if( type == -1 )
                subjects.Add( subject.ID );
        }
    }

    public FSubject currentSubject{
		get{
			if (subjects.Count == 0)
				return null;
			currentIndex = Mathf.Clamp (currentIndex,0,subjects.Count - 1);
			// With an empty list, Clamp's upper bound is -1, so Clamp yields -1; this resets the
			// index to 0.
			currentIndex = currentIndex > 0 ? currentIndex : 0;
			return FThorySystem.GetSubject (subjects [currentIndex]);
		}
	}

	public void Pre(){
		currentIndex = Mathf.Clamp (currentIndex - 1,0,subjects.Count - 1);
		currentIndex = currentIndex > 0 ? currentIndex : 0;
	}

	public void Next(){
		currentIndex = Mathf.Clamp (currentIndex + 1,0,subjects.Count - 1);
		currentIndex = currentIndex > 0 ? currentIndex : 0;
	}

    public void Remove( int index )
    {
        if( subjects.Count > index )
        {
            string targetID = subjects[ index ];
            subjects.Remove( targetID );
            // Also drops the subject from the system's own wrong list.
            FThorySystem.RemoveWrongSubject( targetID );
            // The index stays put, so the following subject moves under it. Removing the last item
            // clamps it back to the new last.
            currentIndex = Mathf.Clamp( currentIndex , 0 , subjects.Count - 1 );
            currentIndex = currentIndex > 0 ? currentIndex : 0;
        }
    }

    public int Count{ get { return subjects.Count; } }
}

}
