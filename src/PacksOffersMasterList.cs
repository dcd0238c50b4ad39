/*
 * Loads the "packsOffers" master list and returns the first entry whose pack type matches, or null
 * when none does.
 */
using UnityEngine;

public class PacksOffersMasterList : MasterList<PacksOffersMasterList, PacksOffersEntry>
{
    public PacksOffersMasterList() : base("packsOffers") { }

    public PacksOffersEntry GetEntryByPackType(PackOfferType type)
    {
      for (int i = 0; i < Entries.Count; i++)
      {
        if(Entries[i].packOfferType == type)
          return Entries[i];
      }
      return null;
    }
}
