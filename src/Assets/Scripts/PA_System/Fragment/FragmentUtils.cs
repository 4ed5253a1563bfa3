/*
 * Tracks hero and weapon fragment counts in GameRunningData and turns a full set into the hero or
 * weapon itself. A fragment ID packs a base ID and a piece number as base*100+piece, and three
 * helpers build or split that form. AddFragment changes a count in HeroFragments or
 * WeaponFragments, can show the gained item, then calls BuildByFragment. BuildByFragment spends
 * FragmentTotal fragments by calling AddFragment with a negative amount and grants the item when
 * enough are held. BroadcastMsg is a string-keyed listener table, used here to announce a build
 * made while the slot panel is open.
 */
using System;
using System.Collections.Generic;


public class FragmentUtils
{
	#region - Hero ID - - Fragment ID

    /// <summary>
    /// Builds a fragment ID as Util.GetOriginalID(heroID) * 100 + 1, so an original ID of 12 gives
    /// 1201; BuildByFragment passes this ID to AddFragment when spending a set.
    /// </summary>
    public static int GetFragmentIDByHeroMechID(int heroID)
    {
        int d = (Util.GetOriginalID(heroID)) * 100+1;
		
		return d;
    }
    public static int GetFragmentBaseID(int FragmentID)
    { 
        // Integer division drops the last two digits, so 1201 gives base ID 12; a piece number
        // above 99 would spill into the base ID.
        int d = FragmentID/100;
		
		return d;
    }
    public static int GetWhichFragment(int FragmentID) 
    { 
        // Keeps only the last two digits, the piece number, so 1201 gives 1.
        int d = FragmentID % 100;

		return d;
    }
	#endregion

    public static void AddFragment(Fragment_Type type, int FragmentID, int Amount, bool showDialog = false)
    {
        // Every piece of one base ID shares a single Fragment entry, keyed by FragmentID / 100.
        int heroId = GetFragmentBaseID(FragmentID);
        switch (type)
        {
            case Fragment_Type.Hero:
                Fragment heroFragment;
                if (!GameRunningData.Instance.HeroFragments.TryGetValue(heroId, out heroFragment)){
                    heroFragment = new Fragment(Fragment_Type.Hero, heroId);
                    
                }
                heroFragment.AddHeroFragment(FragmentID, Amount);
                // A missing entry starts as a new Fragment and is stored only here; removing first
                // lets one step insert or replace, because Dictionary.Add throws on a duplicate
                // key.
                GameRunningData.Instance.HeroFragments.Remove(heroId);
                GameRunningData.Instance.HeroFragments.Add(heroId, heroFragment);
                if (showDialog)
                {
                    SimpleDialog dlg = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
                    dlg.ShowItem(Item_Type.CharacterFragment, FragmentID, Amount);
                }
				// Runs the build check on the updated count; the negative Amount sent by
				// BuildByFragment also reaches this line and re-enters the check with the reduced
				// count.
				BuildByFragment(Fragment_Type.Hero, heroId);
               
                break;
            case Fragment_Type.Weapon:
                Fragment weaponFragment;
                if (!GameRunningData.Instance.WeaponFragments.TryGetValue(heroId, out weaponFragment))
                {
                    weaponFragment = new Fragment(Fragment_Type.Weapon, heroId);
                }

                weaponFragment.AddWeaponFragment(FragmentID, Amount);
                GameRunningData.Instance.WeaponFragments.Remove(heroId);
                GameRunningData.Instance.WeaponFragments.Add(heroId, weaponFragment);
                if (showDialog)
                {
                    SimpleDialog dlg = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
                    dlg.ShowItem(Item_Type.WeaponFragment, FragmentID, Amount);
                }
                BuildByFragment(Fragment_Type.Weapon, heroId);
                 
                break;

        }
         // Saves after every call, including nested calls from BuildByFragment and a type that
         // matches no case.
         GameRunningData.Save();
    }

    public static int GetWeaponFragment(int id) {

		int index = Util.GetOriginalID(id);

		Fragment weaponFragment;
		// With no stored entry, this returns the count of a newly built Fragment, and that
		// Fragment is not stored.
		if (!GameRunningData.Instance.WeaponFragments.TryGetValue(index, out weaponFragment))
		{
			weaponFragment = new Fragment(Fragment_Type.Weapon, index);
		}
		return weaponFragment.WeaponFragmentNum;
	}
	public static int GetHeroFragment(int id) {
        int index = Util.GetOriginalID(id);
		Fragment heroFragment;
		if (!GameRunningData.Instance.HeroFragments.TryGetValue(index, out heroFragment))
		{
			heroFragment = new Fragment(Fragment_Type.Hero, index);
		}

		return heroFragment.HeroFragmentNum;
	}

    /// <summary>
    /// Returns true only after it spends a full set and grants the item. It returns false if the
    /// item is already owned, if FragmentTotal is zero or less, or if too few fragments are held.
    /// </summary>
    public static bool BuildByFragment(Fragment_Type type, int baseId)
    {
        int nbaseId = Util.GetOriginalID(baseId);
		bool success = false;
        switch (type) { 
			case Fragment_Type.Hero:
				// The ownership check uses baseId as passed, while the count and the data lookup
				// use the Util.GetOriginalID form.
				if(Util.IsHaveHero(baseId)) { return success;}

				int hFgNum = GetHeroFragment(nbaseId);

				HeroData mhInfo = DataManager.GetBaseHeroData( nbaseId );
				// Example: FragmentTotal 30 with 35 held spends 30 and leaves 5; with 29 held
				// nothing is spent.
				if(mhInfo.FragmentTotal > 0 && mhInfo.FragmentTotal <= hFgNum)
				{
                    // Fragments are spent before the hero is granted, so the nested check inside
                    // AddFragment sees the reduced count and builds again only if that count still
                    // reaches FragmentTotal.
                    AddFragment(Fragment_Type.Hero, GetFragmentIDByHeroMechID(mhInfo.Id), -mhInfo.FragmentTotal, false);

					// With the slot panel open, the item is granted with false as the fourth
					// argument and the success message is broadcast; otherwise it is granted with
					// true.
					if (HudManager.Instance.GetOpenHud(HudType.PanelSlot)!=null) {
						Util.GetItem( Item_Type.Character, nbaseId, 1, false,HudType.None);  
						Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SLOT_BUIDFRAGMENT_SUCCESS.ToString ());
					}
					else
						Util.GetItem( Item_Type.Character, nbaseId, 1, true,HudType.None);           

					CollectInfoManager.CollectUnlockRole(new string[] { mhInfo.Name });
					success = true;
                     
				}
				else
				{
					success = false;
				}
                break;

			case Fragment_Type.Weapon:
				if(Util.IsHaveWeapon(baseId)) { return success;}
				int mnoHFgNum = GetWeaponFragment(nbaseId) ;
				WeaponData mnoBasehwInfo = DataManager.GetBaseWeaponData( nbaseId );
				// The hero rule written as its negation: no build if FragmentTotal is zero or less
				// or is larger than the count held.
				if(mnoBasehwInfo.FragmentTotal <=0 || mnoBasehwInfo.FragmentTotal > mnoHFgNum)
				{
					 success = false;
				}
				else
				{
					AddFragment(Fragment_Type.Weapon, GetFragmentIDByHeroMechID(mnoBasehwInfo.Id), -mnoBasehwInfo.FragmentTotal, false);

					if (HudManager.Instance.GetOpenHud(HudType.PanelSlot)!=null) {
						Util.GetItem( Item_Type.Weapon, nbaseId, 1, false, HudType.None);  
						Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SLOT_BUIDFRAGMENT_SUCCESS.ToString ());
					}
					else
						Util.GetItem( Item_Type.Weapon, nbaseId, 1, true, HudType.None);   
					
					CollectInfoManager.CollectUnlockWeapon(new string[] { mnoBasehwInfo.Name });
					success = true;
				}
			 
				break;
			
			default: 
				success = false; 
				break;
			
        }
		return success;
     }

}

namespace Broadcast {
    /// <summary>
    /// Lazily created singleton that maps each key to one multicast delegate. Every listener and
    /// broadcaster of a key must use the same Callback signature, because each call casts the
    /// stored Delegate to its own type and a mismatch throws InvalidCastException.
    /// </summary>
    public class BroadcastMsg
    {
        static BroadcastMsg _instance;
        Dictionary<string, Delegate> table = new Dictionary<string, Delegate>();
        public static BroadcastMsg Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BroadcastMsg();
                }
                return _instance;
            }
        }

        public void AddListener(string key, Callback callback)
        {
            AllocDelegate(key);
            // AllocDelegate stores null for a new key, and null combined with a delegate gives
            // that delegate, so the first listener needs no special case.
            table[key] = (Callback)table[key] + callback;
        }
        public void AddListener<T>(string key, Callback<T> callback)
        {
            AllocDelegate(key);
            table[key] = (Callback<T>)table[key] + callback;
        }
        public void AddListener<T, U>(string key, Callback<T, U> callback)
        {
            AllocDelegate(key);
            table[key] = (Callback<T, U>)table[key] + callback;
        }
        public void AddListener<T, U, W>(string key, Callback<T, U, W> callback)
        {
            AllocDelegate(key);
            table[key] = (Callback<T, U, W>)table[key] + callback;
        }

        public void ReleaseListener(string key, Callback callback)
        {
            if (!table.ContainsKey(key))
                return;
            // Removing the last listener leaves the key in the table, mapped to null.
            table[key] = (Callback)table[key] - callback;
        }
        public void ReleaseListener<T>(string key, Callback<T> callback)
        {
            if (!table.ContainsKey(key))
                return;
            table[key] = (Callback<T>)table[key] - callback;
        }
        public void ReleaseListener<T, U>(string key, Callback<T, U> callback)
        {
            if (!table.ContainsKey(key))
                return;
            table[key] = (Callback<T, U>)table[key] - callback;
        }
        public void ReleaseListener<T, U, W>(string key, Callback<T, U, W> callback)
        {
            if (!table.ContainsKey(key))
                return;
            table[key] = (Callback<T, U, W>)table[key] - callback;
        }
        /// <summary>
        /// Deletes the key with all its listeners, so later listeners on that key may use a
        /// different signature.
        /// </summary>
        public void ReleaseListener(string key)
        {
            ReleaseDelegate(key);
        }

        public void Broadcast(string key)
        {
            // Broadcasting a key with no listeners adds it with null and returns without calling
            // anything.
            AllocDelegate(key);
            if (table[key] == null)
                return;
            ((Callback)table[key])();
        }
        public void Broadcast<T>(string key, T arg1)
        {
            AllocDelegate(key);
            if (table[key] == null)
                return;
            ((Callback<T>)table[key])(arg1);

        }
        public void Broadcast<T, U>(string key, T arg1, U arg2)
        {
            AllocDelegate(key);
            if (table[key] == null)
                return;
            ((Callback<T, U>)table[key])(arg1, arg2);
        }
        public void Broadcast<T, U, W>(string key, T arg1, U arg2, W arg3)
        {
            AllocDelegate(key);
            if (table[key] == null)
                return;
            ((Callback<T, U, W>)table[key])(arg1, arg2, arg3);
        }

        public void CleanUp()
        {
            table.Clear();
        }

        void AllocDelegate(string key)
        {
            if (!table.ContainsKey(key))
                table.Add(key, null);
        }
        void ReleaseDelegate(string key)
        {
            if (table.ContainsKey(key))
            {
                table[key] = null;
                table.Remove(key);
            }
        }
    }
}
