/*
 * Holds a fixed table of promoted games and opens their store, fan and publisher pages through
 * Application.OpenURL. Callers pass either a raw index into gamesInfo or a Games value cast to
 * int, so the table order must match that enum. A game counts as available only when its Android
 * package name is non-empty; the other store ids are kept but not read here. Every index-taking
 * method throws IndexOutOfRangeException for an index outside the table.
 */
using UnityEngine;

public struct appData

{

	public string name;
	public string idWUP;
	public string idWP8;
	public string packageNameAndroid;
	public string idIOS;
	public string fanPage;

	public appData(string nazwa, string iwup, string iwp8, string iandroid, string iios , string fpage)

	{

		name = nazwa;
		idWUP = iwup;
		idWP8 = iwp8;
		packageNameAndroid = iandroid;
		idIOS = iios;
		fanPage = fpage;

	}

}

public static class AppsData
{
	public static string PublisherNameWin = "PelveRio Studio Sp. z o.o.";
	public static string PublisherFanPage = "https://www.facebook.com/ExampleGamesStudio/?fref=ts";
    public static string PublisherYoutubePage = "https://www.youtube.com/channel/UCexampleChannelId0000000";



	/// <summary>
	/// Order matters: entry N is reached through (int)game for the Games value N. Missing ids are
	/// empty strings, which the checks below treat as absent; entry 1 has no Android package, so it
	/// is never reported as available.
	/// </summary>
	public static appData[] gamesInfo = {
		/*0*/new appData("icyjump", "9nblggh58h8d", "3b83dd68-e192-467c-acdb-f75e864df7aa", "pl.pelveriostudio.icyjump", "830659467", ""),
		/*1*/new appData("cloudrider", "9nblggh58h9b", "", "", "", "https://www.facebook.com/ExampleCloudRider?fref=ts"),
		/*2*/new appData("goblinracer", "9nblggh58j2v", "06dfd62a-647b-48af-b5a0-91afda30eea5", "com.pelveriostudio.goblinracer", "", ""),
		/*3*/new appData("darktower", "9nblggh58hb5", "ddd46a40-9d2d-4447-be44-81e809e15b61", "com.pelveriostudio.darktowerfree", "1131568130", "https://www.facebook.com/ExampleDarkTower/?fref=ts"),
		/*4*/new appData("freddyadventure", "9nblggh5gj43", "e2a6793c-3d12-468c-ae5c-ef2cbf090126", "pl.pelveriostudio.freddyadventure", "904957523", "https://www.facebook.com/ExampleFreddyAdventure/?fref=ts"),
		/*5*/new appData("bouncybirds", "9nblggh5g061", "70a14a88-809f-4c68-b8b0-809dc7bd1d46", "com.pelveriostudio.bouncybirds", "1092480627", ""),
		/*6*/new appData("trip", "9nblgggxwvj6", "7927f9f0-1615-4936-8266-1a61da70be87", "com.pelveriostudio.trip", "", ""),
		/*7*/new appData("cavemanchuck", "9nblggh58j4t", "76a4c3ee-9264-4195-b37b-473127a7c1ed", "com.pelveriostudio.cavemanchuck", "1095678491", "https://www.facebook.com/ExampleCavemanChuck/?fref=ts"),
		/*8*/new appData("vegerun", "9nblggh5gj99", "7c844af7-18ae-426c-af7e-a458f829c6d4", "com.pelveriostudio.vegerun", "1095678510", ""),
	};

	public static bool IsAppAvailable(int gameNumber){

		return gamesInfo[gameNumber].packageNameAndroid != string.Empty;

	}

	public static void goToShop(int whichGame)
	{

		if (gamesInfo[whichGame].packageNameAndroid != string.Empty) {
			Application.OpenURL( "market://details?id=" + gamesInfo[whichGame].packageNameAndroid);
		}

	}

	public static void GoToLikeSite(int whichGame){

			// A game without its own fan page, such as entry 2, opens the publisher's Facebook
			// page instead.
			if(gamesInfo[whichGame].fanPage != string.Empty){
				Application.OpenURL( gamesInfo[whichGame].fanPage );
			}else{
				Application.OpenURL( PublisherFanPage );
			}
	
		}

	public static void GoToLikeSite(Games game){
		
		GoToLikeSite ((int)game);

	}

	public static void GoToAppRate(int game){

		if (gamesInfo[game].packageNameAndroid != string.Empty) {
			Application.OpenURL( "market://details?id=" + gamesInfo[game].packageNameAndroid);
		}

	}

	public static void GoToAppRate(Games game){
		GoToAppRate ((int)game);
	}

	public static void ShowPublisherApps (){

		Application.OpenURL("https://play.google.com/store/apps/developer?id=PelveRio+Studio+Sp.+z+o.o.");

	}
    public static bool IsAnyAppAvailable(Games actualGame)
    {
        // Returns true as soon as some other entry has an Android package; with actualGame at
        // index 3, index 0 already qualifies. Returns false when the current game is the only
        // available one, which callers use to skip promotion.
        for (int i = 0; i < AppsData.gamesInfo.Length; i++)
        {
            if (AppsData.IsAppAvailable(i) && i!=(int)actualGame)
            {
                return true;
            }

        }
        return false;
    }

    public static void GoToYoutubeSite()
    {

        Application.OpenURL(PublisherYoutubePage);

    }


}
