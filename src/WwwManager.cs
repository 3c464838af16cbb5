/*
 * Serializable Unity settings that pair CSV text assets with lists of language ids, grouped under
 * one data-source object. Each source type grows its language list one entry at a time, skipping
 * ids that HasLanguageId already finds. The group object maps short language ids to full ones
 * through a replacement table, then checks the result against its allowed languages.
 */
using UnityEngine;

[System.Serializable]
public class RenderPlayerMenuCategorySourceStruct {
    public TextAsset sourceCsv;
    public TextAsset titleCsv;
    public bool wrapTitle = true;
    public RenderPlayerMenuDataLanguageStruct[] languageIds;
    /// <summary>
    /// Appends only when no entry with the same id exists, so repeated calls add nothing. Each add
    /// makes a new array one element longer. languageIds must be non-null, because HasLanguageId
    /// reads its Length first.
    /// </summary>
    public virtual void AddLanguageId(RenderPlayerMenuDataLanguageStruct languageId) {
        if (!HasLanguageId(languageId.id)) {
            System.Array.Resize(ref languageIds, languageIds.Length + 1);
            languageIds[languageIds.Length - 1] = languageId;
        }
    }
    /// <summary>
    /// Linear scan that returns at the first match; an empty array gives false.
    /// </summary>
    public virtual bool HasLanguageId(string _id) {
        for (var i = 0; i < languageIds.Length; i++) if (kUtils.StringsEqual(languageIds[i].id, _id)) return true;
        return false;
    }
}

[System.Serializable]
public class RenderPlayerMenuKeywordSourceStruct {
    public TextAsset sourceCsv;
    public RenderPlayerMenuDataLanguageStruct[] languageIds;
    /// <summary>
    /// Same rule as the category source: the id is appended only when HasLanguageId finds no match.
    /// </summary>
    public virtual void AddLanguageId(RenderPlayerMenuDataLanguageStruct languageId) {
        if (!HasLanguageId(languageId.id)) {
            System.Array.Resize(ref languageIds, languageIds.Length + 1);
            languageIds[languageIds.Length - 1] = languageId;
        }
    }
    public virtual bool HasLanguageId(string _id) {
        for (var i = 0; i < languageIds.Length; i++) if (kUtils.StringsEqual(languageIds[i].id, _id)) return true;
        return false;
    }
}

[System.Serializable]
public class RenderPlayerMenuTitleSourceStruct {
    public TextAsset sourceCsv;
    public RenderPlayerMenuDataLanguageStruct[] languageIds;
    /// <summary>
    /// Same rule as the category source: the id is appended only when HasLanguageId finds no match.
    /// </summary>
    public virtual void AddLanguageId(RenderPlayerMenuDataLanguageStruct languageId) {
        if (!HasLanguageId(languageId.id)) {
            System.Array.Resize(ref languageIds, languageIds.Length + 1);
            languageIds[languageIds.Length - 1] = languageId;
        }
    }
    public virtual bool HasLanguageId(string _id) {
        for (var i = 0; i < languageIds.Length; i++) if (kUtils.StringsEqual(languageIds[i].id, _id)) return true;
        return false;
    }
}

[System.Serializable]
public class RenderPlayerMenuLanguageSourceStruct {
    public TextAsset sourceCsv;
    public RenderPlayerMenuDataLanguageStruct[] languageIds;
    /// <summary>
    /// Same rule as the category source: the id is appended only when HasLanguageId finds no match.
    /// </summary>
    public virtual void AddLanguageId(RenderPlayerMenuDataLanguageStruct languageId) {
        if (!HasLanguageId(languageId.id)) {
            System.Array.Resize(ref languageIds, languageIds.Length + 1);
            languageIds[languageIds.Length - 1] = languageId;
        }
    }
    public virtual bool HasLanguageId(string _id) {
        for (var i = 0; i < languageIds.Length; i++) if (kUtils.StringsEqual(languageIds[i].id, _id)) return true;
        return false;
    }
}

[System.Serializable]
public class RenderPlayerMenuLanguageIdReplacement {
    public string from;
    public string to;
    public RenderPlayerMenuLanguageIdReplacement(string from, string to) {
        this.from = from;
        this.to = to;
    }
}

[System.Serializable]
public class RenderPlayerMenuDataSourceGroupStruct {
    public RenderPlayerMenuM3dSourceStruct m3dData;
    public RenderPlayerMenuCategorySourceStruct category;
    public RenderPlayerMenuTitleSourceStruct titleExport;
    public RenderPlayerMenuKeywordSourceStruct keywordExport;
    public RenderPlayerMenuLanguageSourceStruct languageState;
    /// <summary>
    /// Starts as an empty array rather than null, so Length checks and loops work before
    /// InitReplacements runs.
    /// </summary>
    public RenderPlayerMenuLanguageIdReplacement[] languageIdReplacements = new RenderPlayerMenuLanguageIdReplacement[0];
    public string[] languages = new string[0];
    /// <summary>
    /// Seeds the single default mapping "us" to "en_US" only when the table is empty. Any entries
    /// already configured are left as they are.
    /// </summary>
    public virtual void InitReplacements() {
        if (languageIdReplacements.Length == 0) {
            System.Array.Resize(ref languageIdReplacements, languageIdReplacements.Length + 1);
            languageIdReplacements[languageIdReplacements.Length - 1] = new RenderPlayerMenuLanguageIdReplacement("us", "en_US");
        }
    }
    /// <summary>
    /// The id is mapped before the exact == comparison, so with the default table IsLanguage("us")
    /// looks for "en_US" in languages.
    /// </summary>
    public virtual bool IsLanguage(string id) {
        id = Replace(id);
        
        for (var i = 0; i < languages.Length; i++) if (languages[i] == id) return true;
        return false;
    }
    public virtual string Replace(string id) {
        // The first entry whose from matches wins; an unmatched id is returned unchanged.
        for (var i = 0; i < languageIdReplacements.Length; i++) if (languageIdReplacements[i].from == id) return languageIdReplacements[i].to;
        return id;
    }
}
