/*
 * Looks up localized tip strings in a database and stores the chosen language in language.txt in
 * the database folder. GetTipsText fetches the row whose Tips column equals the id and returns
 * that row's column for the requested language. ChangeLanguage and InitLanguage keep the static
 * m_Nowlanguage and the file in step, storing the enum's integer value. Until InitLanguage has
 * run, m_Nowlanguage holds its default, chinese.
 */
using UnityEngine;

public static class LanguageManager {

    /// <summary>
    /// tips  为你应该使用具体内容的id 参考tips数据库
    /// type 为你要选择得语言类型
    /// </summary>
    /// <param name="tips"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetTipsText(string tips, Language_Type type)
    {
        ALSARIX.BLL.Language mLanguage = new ALSARIX.BLL.Language();

        Debug.Log("Maticsoft.DBUtility.DbHelperSqlite.connectionString=" + Maticsoft.DBUtility.DbHelperSqlite.connectionString);

        // Single quotes are doubled so the id stays inside the quoted SQL literal, and a null id
        // becomes an empty string.
        ALSARIX.Model.Language mTips = mLanguage.GetModel("Tips='" + (tips == null ? string.Empty : tips.Replace("'", "''")) + "'");

        switch (type)
        {
            case Language_Type.chinese:
                {
                    return mTips.Chinese;
                }

            case Language_Type.english:
                {
                    return mTips.English;
                }

            case Language_Type.tchinese:
                {
                    return mTips.TChinese;
                }

            case Language_Type.korean:
                {
                    return mTips.Korean;
                }

            case Language_Type.spanish:
                {
                    return mTips.Spanish;
                }

            case Language_Type.portuguese:
                {
                    return mTips.Portuguese;
                }

            case Language_Type.japanese:
                {
                    return mTips.Japanese;
                }

            case Language_Type.german:
                {
                    return mTips.German;
                }

            case Language_Type.arabic:
                {
                    return mTips.Arabic;
                }

            case Language_Type.preparation1:
                {
                    return mTips.Preparation1;
                }

            case Language_Type.preparation2:
                {
                    return mTips.Preparation2;
                }

            // Any value outside the named members, such as one cast from 12, falls back to
            // Chinese.
            default:
                {
                    return mTips.Chinese;
                }
        }
    }


    public static void ChangeLanguage(Language_Type m_language)
    {
        m_Nowlanguage = m_language;

        string m_TipsPath = IOSManager.GetDBPath() + "/language.txt";

        using (System.IO.StreamWriter writer = new System.IO.StreamWriter(m_TipsPath))
        {
            // The numeric value is written, so english becomes 2, which is the form InitLanguage
            // parses back.
            writer.WriteLine((int)m_language);
        }
    }

    public enum Language_Type
    {

        chinese = 1,//简体中文
        english = 2,//英语
        tchinese = 3,//繁体中文
        korean = 4,//韩语
        spanish = 5,//西班牙
        portuguese  = 6, //葡萄牙
        japanese = 7,//日语
        german = 8,//德语
        arabic = 9,//阿拉伯语
        preparation1 = 10,//预留1
        preparation2 = 11,//预留2

    }

    public static Language_Type m_Nowlanguage = Language_Type.chinese;

    public static void InitLanguage()
    {
        string m_TipsPath = IOSManager.GetDBPath() + "/language.txt";
        if (!System.IO.File.Exists(m_TipsPath))
        {
            // On first run the file is created holding 1, which is chinese.
            using (System.IO.StreamWriter m_fw = System.IO.File.CreateText(m_TipsPath))
            {
                m_fw.WriteLine("1");
            }
        }

        using (System.IO.StreamReader reader = System.IO.File.OpenText(m_TipsPath))
        {
            string line = string.Empty;

            // Every line is parsed and the last one wins. An empty file leaves m_Nowlanguage
            // unchanged, and a non-numeric line makes int.Parse throw FormatException.
            while ((line = reader.ReadLine()) != null)
            {
                m_Nowlanguage = (Language_Type)(int.Parse(line));
            }
        }
    }
}
