/*
 * Holds the PlayerPrefs key strings, sends custom analytics events, keeps a saved total-kills
 * counter and converts between lowercase letters and the numbers 0–25. Other scripts reach it
 * through the static instance that Awake sets.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.Analytics;

public class DataManager : MonoBehaviour
{
    // https://docs.unity3d.com/ScriptReference/PlayerPrefs.html

    // keys of the values we save and load with PlayerPrefs
    public static string KillsSFS = "ReqFails02";
    public static string moneySaveString = "aabfj";
    public static string diamondSaveString = "abbfj";
    public static string hiscoreSaveString = "xbbfj";
    public static string experienceSaveString = "abyfj";
    public static string playerLevelSaveString = "abgfj";
    public static string siloMarksSaveString = "ebgfj";
    public static string keySaveStringStart = "ebeefj";
    public static string totalKillsSave = "ebgefj";

    public static DataManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Sends one custom event named after type, with a single parameter of the same name holding
    /// amount.
    /// </summary>
    public void AddToAnalytics(int amount, string type)
    {
        
        Dictionary<string, object> customDict = new Dictionary<string, object>();
        customDict.Add(type, amount);
        Analytics.CustomEvent(type, customDict);
    }

    /// <summary>
    /// Only "TotalKills" is recognised, and any other type is ignored. PlayerPrefs.GetInt returns 0
    /// for a missing key, so the first kill stores 1.
    /// </summary>
    public void AddToSaveInt(string type)
    {
        if (type == "TotalKills")
        {
            PlayerPrefs.SetInt(totalKillsSave, PlayerPrefs.GetInt(totalKillsSave) + 1);
        }
    }

    /// <summary>
    /// Maps a single lowercase letter to its alphabet position, for example "c" gives 2. Every test
    /// runs in turn, and at most one can match. Uppercase, multi-character, empty or null input
    /// falls through to 0, the same as "a", so a 0 result cannot tell "a" apart from bad input.
    /// </summary>
    public int IntFromAlphabet(string entryCharacter)
    {
        int returnIndex = 0;

        if (entryCharacter == "a")
        {
            returnIndex = 0;
        }
        if (entryCharacter == "b")
        {
            returnIndex = 1;
        }
        if (entryCharacter == "c")
        {
            returnIndex = 2;
        }
        if (entryCharacter == "d")
        {
            returnIndex = 3;
        }

        if (entryCharacter == "e")
        {
            returnIndex = 4;
        }

        if (entryCharacter == "f")
        {
            returnIndex = 5;
        }

        if (entryCharacter == "g")
        {
            returnIndex = 6;
        }
        if (entryCharacter == "h")
        {
            returnIndex = 7;
        }

        if (entryCharacter == "i")
        {
            returnIndex = 8;
        }

        if (entryCharacter == "j")
        {
            returnIndex = 9;
        }

        if (entryCharacter == "k")
        {
            returnIndex = 10;
        }

        if (entryCharacter == "l")
        {
            returnIndex = 11;
        }

        if (entryCharacter == "m")
        {
            returnIndex = 12;
        }

        if (entryCharacter == "n")
        {
            returnIndex = 13;
        }
        if (entryCharacter == "o")
        {
            returnIndex = 14;
        }
        if (entryCharacter == "p")
        {
            returnIndex = 15;
        }
        if (entryCharacter == "q")
        {
            returnIndex = 16;
        }
        if (entryCharacter == "r")
        {
            returnIndex = 17;
        }
        if (entryCharacter == "s")
        {
            returnIndex = 18;
        }
        if (entryCharacter == "t")
        {
            returnIndex = 19;
        }
        if (entryCharacter == "u")
        {
            returnIndex = 20;
        }
        if (entryCharacter == "v")
        {
            returnIndex = 21;
        }
        if (entryCharacter == "w")
        {
            returnIndex = 22;
        }
        if (entryCharacter == "x")
        {
            returnIndex = 23;
        }
        if (entryCharacter == "y")
        {
            returnIndex = 24;
        }
        if (entryCharacter == "z")
        {
            returnIndex = 25;
        }

        return returnIndex;
    }

    /// <summary>
    /// Inverse of IntFromAlphabet: 0–25 gives "a"–"z", for example 2 gives "c". Negative or larger
    /// numbers return the default "a". For every n from 0 to 25,
    /// IntFromAlphabet(AlphabetFromNumbre(n)) gives back n.
    /// </summary>
    public string AlphabetFromNumbre(int numberEntry)
    {
        string returnCharacter = "a";

        if (numberEntry == 0)
        {
            returnCharacter = "a";
        }
        if (numberEntry == 1)
        {
            returnCharacter = "b";
        }
        if (numberEntry == 2)
        {
            returnCharacter = "c";
        }
        if (numberEntry == 3)
        {
            returnCharacter = "d";
        }

        if (numberEntry == 4)
        {
            returnCharacter = "e";
        }

        if (numberEntry == 5)
        {
            returnCharacter = "f";
        }

        if (numberEntry == 6)
        {
            returnCharacter = "g";
        }
        if (numberEntry == 7)
        {
            returnCharacter = "h";
        }

        if (numberEntry == 8)
        {
            returnCharacter = "i";
        }

        if (numberEntry == 9)
        {
            returnCharacter = "j";
        }

        if (numberEntry == 10)
        {
            returnCharacter = "k";
        }

        if (numberEntry == 11)
        {
            returnCharacter = "l";
        }

        if (numberEntry == 12)
        {
            returnCharacter = "m";
        }

        if (numberEntry == 13)
        {
            returnCharacter = "n";
        }
        if (numberEntry == 14)
        {
            returnCharacter = "o";
        }
        if (numberEntry == 15)
        {
            returnCharacter = "p";
        }
        if (numberEntry == 16)
        {
            returnCharacter = "q";
        }
        if (numberEntry == 17)
        {
            returnCharacter = "r";
        }
        if (numberEntry == 18)
        {
            returnCharacter = "s";
        }
        if (numberEntry == 19)
        {
            returnCharacter = "t";
        }
        if (numberEntry == 20)
        {
            returnCharacter = "u";
        }
        if (numberEntry == 21)
        {
            returnCharacter = "v";
        }
        if (numberEntry == 22)
        {
            returnCharacter = "w";
        }
        if (numberEntry == 23)
        {
            returnCharacter = "x";
        }
        if (numberEntry == 24)
        {
            returnCharacter = "y";
        }
        if (numberEntry == 25)
        {
            returnCharacter = "z";
        }

        return returnCharacter;
    }

}
