/*
 * Maps the seven instrument names to indexes 0 to 6 and back. The index is what Yueqi draws at
 * random, and the name is compared with the tapped instrument object's name.
 */
using UnityEngine;

public static class YueqiNum
{
    public static string NumberToName(int num)
    {
        switch (num)
        {
            case 0: return "piano";
            case 1: return "flute";
            case 2: return "whistle";
            case 3: return "violin";
            case 4: return "drum";
            case 5: return "trumpet";
            case 6: return "tambourine";
            // Values outside 0 to 6 give an empty string, for which SwitchAudio plays nothing.
            default: return string.Empty;
        }
    }
    public static int NameToNumber(string name)
    {
        switch (name)
        {
            case "piano": return 0;
            case "flute": return 1;
            case "whistle": return 2;
            case "violin": return 3;
            case "drum": return 4;
            case "trumpet": return 5;
            case "tambourine": return 6;
            default: return -1;
        }
    }
}
