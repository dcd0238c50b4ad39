/*
 * Builds a pool of visible, non-default emblem parts from the pattern, label, decoration and shape
 * master lists, and adds default parts straight to the user's owned sets. The pool is null until
 * UpdateDefaultsToUserData runs. GetRandomNotAvailableItem returns the first part in pool order
 * that the user lacks, writing its index into the matching pack field. GetNumberLockedItems counts
 * such parts. ResetAll clears the four owned sets and rebuilds the pool, so the defaults are
 * granted again.
 */
using System.Collections.Generic;
using telvenia.util;

public class EmblemManager : MonoBehaviorSingleton<EmblemManager>, ICustomizableItemGetter
{
	private IList<EmblemPartEntry> entries;

	public void UpdateDefaultsToUserData()
	{
		// The pool is rebuilt from scratch on each call.
		entries = new List<EmblemPartEntry>();
		UserData ud = Singleton<UserDataManager>.Instance.UserData;
		EmblemPartEntry e;

		EmblemPatternsMasterList patternsList = MasterList<EmblemPatternsMasterList, EmblemPatternEntry>.Instance;
		for(int i = 0 ; i < patternsList.Entries.Count ; i++)
		{
			e = patternsList.Entries[i];
			if(e.Visible)
			{
				// Default parts go to the user and never enter the pool, so a pack never offers
				// them.
				if(e.Default)
					ud.patternEmblems.Add(e.Index);
				else entries.Add(e);
			}
		}

		EmblemLabelsMasterList labelsList = MasterList<EmblemLabelsMasterList, EmblemLabelEntry>.Instance;
		for(int i = 0 ; i < labelsList.Entries.Count ; i++)
		{
			e = labelsList.Entries[i];
			if(e.Visible)
			{
				if(e.Default)
					ud.labelEmblems.Add(e.Index);
				else entries.Add(e);
			}
		}

		EmblemDecorationsMasterList decorationsList = MasterList<EmblemDecorationsMasterList, EmblemDecorationEntry>.Instance;
		for(int i = 0 ; i < decorationsList.Entries.Count ; i++)
		{
			e = decorationsList.Entries[i];
			if(e.Visible)
			{
				if(e.Default)
					ud.decorationEmblems.Add(e.Index);
				else entries.Add(e);
			}
		}
		
		EmblemShapesMasterList shapesList = MasterList<EmblemShapesMasterList, EmblemShapeEntry>.Instance;
		for(int i = 0 ; i < shapesList.Entries.Count ; i++)
		{
			e = shapesList.Entries[i];
			if(e.Visible)
			{
				if(e.Default)
					ud.shapeEmblems.Add(e.Index);
				else entries.Add(e);
			}
		}
		
		// The order left by Shuffle decides which missing part is picked first below.
		entries.Shuffle();
	}

	public bool GetRandomNotAvailableItem(ref BoosterPackContent packContent)
	{
		UserData ud = Singleton<UserDataManager>.Instance.UserData;
		EmblemPartEntry ed = null;

		int c = 0;
		// A do-while reads entries[0] before checking the count, so an empty or unbuilt pool
		// is handled first.
		if(entries == null || entries.Count == 0)
			return false;
		// The loop stops at the first missing part, so only one pack field is set per call. For
		// the pool [owned label, missing shape] it sets shapeEmblem and returns true.
		do
		{
			ed = entries[c];

			if(ed is EmblemPatternEntry && !ud.patternEmblems.Has(ed.Index))
			{
				packContent.patternEmblem = ed.Index;
				return true;
			}
			if(ed is EmblemLabelEntry && !ud.labelEmblems.Has(ed.Index))
			{
				packContent.labelEmblem = ed.Index;
				return true;
			}
			if(ed is EmblemDecorationEntry && !ud.decorationEmblems.Has(ed.Index))
			{
				packContent.decorationEmblem = ed.Index;
				return true;
			}
			if(ed is EmblemShapeEntry && !ud.shapeEmblems.Has(ed.Index))
			{
				packContent.shapeEmblem = ed.Index;
				return true;
			}
			c++;
		}
		while(c < entries.Count);

		// Reached only when the user owns every part in the pool.
		return false;
	}

	public int GetNumberLockedItems()
	{
		if(entries == null)
			return 0;

		UserData ud = Singleton<UserDataManager>.Instance.UserData;
		EmblemPartEntry ed = null;

		int c = 0;
		for(int i = 0 ; i < entries.Count ; i++)
		{
			ed = entries[i];

			// The else-if chain counts each entry at most once.
			if(ed is EmblemPatternEntry && !ud.patternEmblems.Has(ed.Index))
			{
				c++;
			}
			else if(ed is EmblemLabelEntry && !ud.labelEmblems.Has(ed.Index))
			{
				c++;
			}
			else if(ed is EmblemDecorationEntry && !ud.decorationEmblems.Has(ed.Index))
			{
				c++;
			}
			else if(ed is EmblemShapeEntry && !ud.shapeEmblems.Has(ed.Index))
			{
				c++;
			}
		} 
		return c;
    }

    public void ResetAll()
    {
        Singleton<UserDataManager>.Instance.UserData.labelEmblems.Reset();
        Singleton<UserDataManager>.Instance.UserData.shapeEmblems.Reset();
        Singleton<UserDataManager>.Instance.UserData.patternEmblems.Reset();
        Singleton<UserDataManager>.Instance.UserData.decorationEmblems.Reset();
        UpdateDefaultsToUserData();
    }
}
