/*
 * Builds and draws the settings page. Groups of toggle or slider settings are built once from
 * kData.service, with font-size, skin-size, skin and language groups filled from their own
 * sources, then sorted by order into the static groups array. Texts come from the language JSON
 * and icons from each setting, and both are refreshed on language, skin and readiness events.
 * Content lays out the visible groups with GUILayout on each GUI pass, captures each row's rect on
 * Repaint, and turns left clicks and slider moves into k.events calls. State requests that cannot
 * be applied at once are queued and retried from Update.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/SettingsPage")]
public class kSettingsPage : kPage
{
  /// <summary>
  /// Static, so every kSettingsPage instance shares one groups array; CreateGroupsArray replaces it
  /// wholesale.
  /// </summary>
  [System.NonSerialized]
  public static SettingsGroupStruct[] groups = new SettingsGroupStruct[0];
  /// <summary>
  /// Last toggle the mouse was over in Content; it is not cleared when the mouse leaves, only in
  /// OnDisable.
  /// </summary>
  private SettingStruct settingUnder = null;
  /// <summary>
  /// Toggle that got a left MouseDown; a click fires only if the left MouseUp lands on this same
  /// setting.
  /// </summary>
  private SettingStruct clickedSetting = null;
  /// <summary>
  /// Reset at the start of each Content call so at most one DoSettingChange is sent per pass.
  /// </summary>
  private bool guiChangeHandled = false;
  /// <summary>
  /// State requests that SetSettingState could not apply directly; drained by UpdatePendingSettings
  /// each frame.
  /// </summary>
  private PendingSettingsStruct[] pendingSettings = new PendingSettingsStruct[0];
  private float storedScrollPosition = 0f;
  /// <summary>
  /// Language toggles added by AddSettingsPageLanguageItem, possibly before the groups exist;
  /// CreateGroupsArray later merges them into the configured languages group and points this field
  /// at that group.
  /// </summary>
  private SettingsGroupStruct languagesGroup = null;

  /// <summary>
  /// Three-way comparison for kUtils.SelectionSort: -1 when item1 has the lower order, 0 on equal
  /// order, 1 otherwise; orders 2 and 5 give -1, 5 and 2 give 1.
  /// </summary>
  private int CompareGroupOrders(System.Object item1, System.Object item2)
  {
    return (item1 as SettingsGroupStruct).order >= (item2 as SettingsGroupStruct).order ? (item1 as SettingsGroupStruct).order <= (item2 as SettingsGroupStruct).order ? 0 : 1 : -1;
  }

  private int CompareSettingOrders(System.Object item1, System.Object item2)
  {
    return (item1 as SettingStruct).order >= (item2 as SettingStruct).order ? (item1 as SettingStruct).order <= (item2 as SettingStruct).order ? 0 : 1 : -1;
  }

  /// <summary>
  /// Returns a new array one longer with item at the end; callers must store the result, and each
  /// call copies the whole array.
  /// </summary>
  private static T[] Append<T>(T[] array, T item)
  {
    return (T[])RuntimeServices.AddArrays(typeof(T), array, new T[] { item });
  }

  public override void Awake()
  {
    base.Awake();
    id = kConstants.PAGE_ID_SETTINGS;
  }

  public override void Reset()
  {
    // Only the page style is set here; base.Reset is not called.
    style = PageStyle.Dark;
  }

  public override void Initialize()
  {
    // Groups are built before base.Initialize runs, and only while initialized is still false.
    if (!(initialized)) CreateGroupsArray();
    base.Initialize();
  }

  public override IEnumerator Show()
  {
    // base.Show runs as its own coroutine; the empty enumerator returned here lets a caller's
    // iteration end at once, while icons are refreshed right away.
    StartCoroutine(base.Show());
    UpdateIcons();
    return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
  }

  public override void Update()
  {
    base.Update();
    // Queued state requests are retried every frame, before each group checks its resources.
    UpdatePendingSettings();
    CheckSettingsResources();
  }

  public override JsonData GetGroupData(
    JsonData jsonData,
    String id)
  {
    JsonData data = null;
    // Finds the entry under jsonData["settings"] whose key matches id by kUtils.StringsEqual;
    // returns null when there is no match or when the lookup throws, since exceptions are
    // swallowed.
    if (kJson.JsonContainsKey(jsonData, "settings"))
    {
      try
      {
        JsonData settingsData = jsonData["settings"];
        
        foreach (KeyValuePair<string, JsonData> element in settingsData)
        {
          JsonData valueData = element.Value;
          String key = element.Key;
          if (kUtils.StringsEqual(id, key, true))
          {
            data = valueData;
            break;
          }
        }
      }
      catch (Exception)
      {
      }
    }
    return data;
  }

  public override JsonData GetSettingData(
    JsonData jsonData,
    String groupId,
    String id)
  {
    JsonData data = null;
    // Two-level lookup: the group entry from GetGroupData, then the matching key inside that
    // group's own "settings" object; null if either level is missing.
    JsonData groupData = this.GetGroupData(jsonData, groupId);
    if (groupData != null && kJson.JsonContainsKey(groupData, "settings"))
    {
      try
      {
        JsonData settingsData = groupData["settings"];
        
        foreach (KeyValuePair<string, JsonData> element in settingsData)
        {
          JsonData valueData = element.Value;
          String key = element.Key;
          if (kUtils.StringsEqual(id, key, true))
          {
            data = valueData;
            break;
          }
        }
      }
      catch (Exception)
      {
      }
    }
    return data;
  }

  public override SettingStruct GetSettingUnder()
  {
    return settingUnder;
  }

  public override SettingsGroupStruct GetGroup(String groupId)
  {
    // Linear search that returns the first group whose id matches, or null.
    SettingsGroupStruct group = null;

    for (int i = 0; i < groups.Length; ++i)
    {
      SettingsGroupStruct item = groups[i];
      if (kUtils.StringsEqual(groupId, item.id, true))
      {
        group = item;
        break;
      }
    }
    return group;
  }

  public override SettingStruct GetSetting(
    String groupId,
    String id)
  {
    SettingStruct setting = null;
    SettingsGroupStruct group = this.GetGroup(groupId);
    if (group != null)
    {
      for (int i = 0; i < group.settings.Length; ++i)
      {
        SettingStruct item = group.settings[i];
        if (kUtils.StringsEqual(id, item.id, true))
        {
          setting = item;
          break;
        }
      }
    }
    return setting;
  }

  public override void SetGroupVisible(
    String id,
    bool visible)
  {
    SettingsGroupStruct group = this.GetGroup(id);
    if (group != null)
    {
      // Visibility changes the layout, so all rects are cleared to be captured again on the next
      // Repaint.
      group.SetVisible(visible);
      UpdateRects();
    }
  }

  public override bool GetGroupVisible(String id)
  {
    bool visible = false;
    SettingsGroupStruct group = this.GetGroup(id);
    if (group != null) visible = group.visible;
    return visible;
  }

  public override void SetSettingVisible(
    String groupId,
    String id,
    bool visible)
  {
    SettingStruct setting = this.GetSetting(groupId, id);
    if (setting != null)
    {
      setting.SetVisible(visible);
      UpdateRects();
    }
  }

  public override bool GetSettingVisible(
    String groupId,
    String id)
  {
    bool visible = false;
    SettingStruct setting = this.GetSetting(groupId, id);
    if (setting != null) visible = setting.visible;
    return visible;
  }

  public override void SetSettingState(
    String groupId,
    String id,
    bool state)
  {
    SettingStruct setting = this.GetSetting(groupId, id);
    // Applied directly only when the setting exists and the component is enabled; otherwise the
    // request is queued, including for settings not yet created. The direct path leaves other
    // settings in the group as they are, while the queued path turns them off first when state is
    // true.
    if (setting != null && this.enabled) setting.SetState(state);
    else
    {
      pendingSettings = Append(pendingSettings, new PendingSettingsStruct(groupId, id, state));
    }
  }

  public override bool GetSettingState(String groupId, String id)
  {
    bool state = false;
    SettingStruct setting = this.GetSetting(groupId, id);
    if (setting != null) state = setting.state;
    return state;
  }

  public override void SetSettingSliderValue(
    String groupId,
    String id,
    float value,
    float minimum,
    float maximum)
  {
    SettingStruct setting = this.GetSetting(groupId, id);
    if (setting != null)
      setting.SetSliderValue(value, minimum, maximum);
  }

  public override void SetSettingSliderValue(
    String groupId,
    String id,
    System.Object value)
  {
    SettingStruct setting = this.GetSetting(groupId, id);
    // The boxed value is unboxed as a float and passed alone, without the bounds the other
    // overload takes.
    if (setting != null) setting.SetSliderValue(RuntimeServices.UnboxSingle(value));
  }

  public override float GetSettingSliderValue(
    String groupId,
    String id)
  {
    float sliderValue = 0;
    SettingStruct setting = this.GetSetting(groupId, id);
    if (setting != null) sliderValue = setting.sliderValue;
    return sliderValue;
  }

  /// <summary>
  /// Turns every setting in the group off; UpdatePendingSettings calls this before switching one
  /// setting on.
  /// </summary>
  public override void ResetSettingStates(String groupId)
  {
    SettingsGroupStruct group = this.GetGroup(groupId);
    if (group != null)
    {
      for (int i = 0; i < group.settings.Length; ++i)
      {
        SettingStruct setting = group.settings[i];
        setting.SetState(false);
      }
    }
  }

  public override void UpdateTexts()
  {
    for (int i = 0; i < groups.Length; ++i)
    {
      SettingsGroupStruct group = groups[i];
      UpdateTexts(group);
    }
  }

  public override void UpdateTexts(SettingsGroupStruct group)
  {
    // Setting texts are refreshed only when the group has an entry in the language JSON; otherwise
    // the group shows the triple-dots text and its settings keep their current texts.
    JsonData data = GetGroupData(kData.language.service, group.id);
    if (data != null)
    {
      group.SetText(kJson.JsonToString(data["text"]), GetContentMaxWidth());
      for (int i = 0; i < group.settings.Length; ++i)
      {
        SettingStruct setting = group.settings[i];
        UpdateTexts(setting);
      }
    }
    else
      group.SetText(kConstants.STRING_TRIPLE_DOTS, GetContentMaxWidth());
  }

  public override void UpdateTexts(SettingStruct setting)
  {
    // Finds the owning group by reference; the setting must belong to a group in groups, because
    // group is used below without a null check.
    SettingsGroupStruct group = null;

    for (int i = 0; i < groups.Length; ++i)
    {
      
      for (int j = 0; j < groups[i].settings.Length; ++j)
      {
        if (groups[i].settings[j] == setting)
        {
          group = groups[i];
          break;
        }
      }
      
      if (group != null)
      {
        break;
      }
    }

    // Skin toggles take their label from skins/<skin id>/text in the language JSON, using the skin
    // id held in setting.data; other settings use their entry under the group's settings. Without
    // an entry the text is left unchanged.
    if (kUtils.StringsEqual(group.id, kConstants.SETTING_GROUP_ID_SKINS, true))
    {
      if (kJson.JsonContainsKey(kData.language.service, ("skins/" + setting.data) + ("/text")))
      {
        String text = kJson.JsonToString(kData.language.service["skins"][setting.data as System.String]["text"]);
        setting.SetText(text, GetContentMaxWidth());
      }
    }
    else
    {
      JsonData data = GetSettingData(kData.language.service, group.id, setting.id);
      if (data != null)
        setting.SetText(kJson.JsonToString(data["text"]), GetContentMaxWidth());
    }
  }

  public override void UpdateIcons()
  {
    for (int i = 0; i < groups.Length; i++)
    {
      for (int j = 0; j < groups[i].settings.Length; j++)
      {
        UpdateIcons(groups[i].settings[j]);
      }
    }
  }

  public override void UpdateIcons(SettingStruct setting)
  {
    SettingsGroupStruct group = null;

    for (int i = 0; i < groups.Length; ++i)
    {
      
      for (int j = 0; j < groups[i].settings.Length; ++j)
      {
        if (groups[i].settings[j] == setting)
        {
          group = groups[i];
          break;
        }
      }
      
      if (group != null)
      {
        break;
      }
    }

    // Only toggles get icons here. Font-size toggles use the defaults, language toggles get the
    // defaults plus the flag of their language, and any other toggle reloads its own icons.
    if (setting.type == SettingType.Toggle)
      if (kUtils.StringsEqual(group.id, kConstants.SETTING_GROUP_ID_FONTSIZE, true))
        setting.SetDefaultIcons();
      else if (kUtils.StringsEqual(group.id, kConstants.SETTING_GROUP_ID_LANGUAGES, true))
      {
        setting.SetDefaultIcons();
        // Replace strips every occurrence of the prefix from the setting id, leaving the language
        // id to match against kData.languages.
        String langId = setting.id.Replace(kConstants.SETTING_PREFIX_LANGUAGES, string.Empty);
        for (int i = 0; i < kData.languages.Length; i++)
        {
          if (kData.languages[i].id == langId)
          {
            setting.SetAdditionalIcon(kData.languages[i].flags.icon);
            break;
          }
        }
      }
      else
        setting.ReloadIcons();
  }

  public override void UpdateRects()
  {
    base.UpdateRects();
    
    for (int i = 0; i < groups.Length; ++i)
    {
      SettingsGroupStruct group = groups[i];
      for (int j = 0; j < group.settings.Length; ++j)
      {
        SettingStruct settingStruct = group.settings[j];
        settingStruct.ResetRect();
      }
    }
  }

  private void CreateGroupsArray()
  {
    int i = 0;
    int j = 0;
    // Rebuilt from scratch: one group per key under settingsGroups in kData.service, filled from
    // that key's value.
    groups = new SettingsGroupStruct[0];

    if (kJson.JsonContainsKey(kData.service, "settingsGroups"))
    {
      JsonData groupsData = kData.service["settingsGroups"];
      if (groupsData != null)
      {
        foreach (KeyValuePair<string, JsonData> element in groupsData)
        {
          SettingsGroupStruct group = new SettingsGroupStruct();
          group.settingsPage = this;
          group.JsonToObject(element.Key, element.Value);
          if (kUtils.StringsEqual(group.id, kConstants.SETTING_GROUP_ID_FONTSIZE, true))
          {
            if (kJson.JsonContainsKey(kData.service, "settings/fontSizes"))
            {
              JsonData fontSizesData = kData.service["settings"]["fontSizes"];
              for (i = 0; i < fontSizesData.Count; ++i)
              {
                int size = kJson.JsonToInt(fontSizesData[i]);
                SettingStruct setting = new SettingStruct();
                setting.id = (kConstants.SETTING_PREFIX_FONTSIZE + size);
                // Label is the size followed by the measure suffix; while k.data is null the
                // number is used as is, otherwise it goes through kConverter.TextToRTL. Size 14
                // yields 14 followed by SETTING_FONTSIZE_MEASURE, and order is the list index, so
                // sizes keep their JSON order.
                setting.text = (ReferenceEquals(k.data, null) ? (System.Object)size : kConverter.TextToRTL(string.Empty + size)) + (kConstants.SETTING_FONTSIZE_MEASURE);
                setting.data = size;
                setting.type = SettingType.Toggle;
                setting.order = i;
                setting.visible = true;
                setting.group = group;
                setting.SetDefaultIcons();
                group.settings = Append(group.settings, setting);
              }
            }
            
          }
          else if (kUtils.StringsEqual(group.id, kConstants.SETTING_GROUP_ID_SKINSIZE, true))
          {
            if (kJson.JsonContainsKey(kData.service, "settings/skinSizes"))
            {
              JsonData skinSizesData = kData.service["settings"]["skinSizes"];
              for (i = 0; i < skinSizesData.Count; ++i)
              {
                int size = kJson.JsonToInt(skinSizesData[i]);
                SettingStruct setting = new SettingStruct();
                setting.id = kConstants.SETTING_PREFIX_SKINSIZE + size;
                setting.text = (ReferenceEquals(k.data, null) ? (System.Object)size : kConverter.TextToRTL(string.Empty + size)) + kConstants.SETTING_SKINSIZE_MEASURE;
                setting.data = size;
                setting.type = SettingType.Toggle;
                setting.order = i;
                
                // A size is shown only if the skin manager lists it as available; with an empty
                // list the loop never runs and visible keeps its default.
                int[] skinSizes = k.skinManager.GetAvailableSkinSizes();
                for (j = 0; j < skinSizes.Length; j++)
                {
                  if (size == skinSizes[j])
                  {
                    setting.visible = true;
                    break;
                  }
                  else
                    setting.visible = false;
                }
                
                setting.group = group;
                setting.SetDefaultIcons();
                group.settings = Append(group.settings, setting);
              }
            }
            
          }
          else if (kUtils.StringsEqual(group.id, kConstants.SETTING_GROUP_ID_SKINS, true))
          {
            // Only skins with a text in the language JSON get a toggle; order comes from the
            // service JSON when present, and a toggle with empty text is hidden.
            String[] skins = k.skinManager.GetAvailableSkins();
            for (i = 0; i < skins.Length; ++i)
            {
              if (kJson.JsonContainsKey(kData.language.service, ("skins/" + skins[i]) + ("/text")))
              {
                String text = kJson.JsonToString(kData.language.service["skins"][skins[i]]["text"]);
                SettingStruct setting = new SettingStruct();
                setting.id = (kConstants.SETTING_PREFIX_SKINS + skins[i]);
                setting.text = text;
                setting.data = skins[i];
                setting.type = SettingType.Toggle;
                if (kJson.JsonContainsKey(kData.service, ("skins/" + skins[i]) + ("/order")))
                  setting.order = kJson.JsonToInt(kData.service["skins"][skins[i]]["order"]);
                setting.visible = setting.text != string.Empty;
                setting.group = group;
                setting.SetDefaultIcons();
                group.settings = Append(group.settings, setting);
              }
            }
            
          }
          else if (kUtils.StringsEqual(group.id, kConstants.SETTING_GROUP_ID_LANGUAGES, true) && languagesGroup != null)
          {
            for (i = 0; i < languagesGroup.settings.Length; i++)
            {
              group.settings = Append(group.settings, languagesGroup.settings[i]);
            }
            
            languagesGroup = group;
          }
          // Settings are sorted by order before their group is appended, and the groups are sorted
          // once all are read.
          if (group.settings.Length > 0) kUtils.SelectionSort(group.settings, CompareSettingOrders);
          groups = Append(groups, group);
        }
      }
      if (groups.Length > 0) kUtils.SelectionSort(groups, CompareGroupOrders);
      // Texts and rects are refreshed only when settingsGroups exists in the service JSON.
      UpdateTexts();
      UpdateRects();
      
    }
  }

  /// <summary>
  /// Resolves the id to its LanguageStruct in kData.languages; an unknown id is ignored.
  /// </summary>
  public override void AddSettingsPageLanguageItem(String languageId)
  {
    for (int i = 0; i < kData.languages.Length; i++)
    {
      if (kData.languages[i].id == languageId)
      {
        AddSettingsPageLanguageItem(kData.languages[i]);
        break;
      }
    }
  }

  public override SettingsGroupStruct GetLanguagesGroup()
  {
    return languagesGroup;
  }

  /// <summary>
  /// Rebuilds font-size and skin-size labels, whose form depends on k.data, by matching each
  /// configured size to the setting with the id prefix plus that size.
  /// </summary>
  public override void UpdateNumericalSettings()
  {
    
    for (int i = 0; i < groups.Length; i++)
    {
      if (kUtils.StringsEqual(groups[i].id, kConstants.SETTING_GROUP_ID_FONTSIZE, true) && kJson.JsonContainsKey(kData.service, "settings/fontSizes"))
      {
        JsonData fontSizesData = kData.service["settings"]["fontSizes"];
        for (int j = 0; j < fontSizesData.Count; j++)
        {
          int fontSize = kJson.JsonToInt(fontSizesData[j]);
          for (int l = 0; l < groups[i].settings.Length; l++)
          {
            if (groups[i].settings[l].id == (kConstants.SETTING_PREFIX_FONTSIZE + fontSize))
            {
              groups[i].settings[l].text = (ReferenceEquals(k.data, null) ? (System.Object)fontSize : kConverter.TextToRTL(string.Empty + fontSize)) + (kConstants.SETTING_FONTSIZE_MEASURE);
              break;
            }
          }
        }
      }
      
      if (kUtils.StringsEqual(groups[i].id, kConstants.SETTING_GROUP_ID_SKINSIZE, true) && kJson.JsonContainsKey(kData.service, "settings/skinSizes"))
      {
        JsonData skinSizesData = kData.service["settings"]["skinSizes"];
        for (int j = 0; j < skinSizesData.Count; j++)
        {
          int skinSize = kJson.JsonToInt(skinSizesData[j]);
          for (int l = 0; l < groups[i].settings.Length; l++)
          {
            if (groups[i].settings[l].id == (kConstants.SETTING_PREFIX_SKINSIZE + skinSize))
              groups[i].settings[l].text = (ReferenceEquals(k.data, null) ? (System.Object)skinSize : kConverter.TextToRTL(string.Empty + skinSize)) + (kConstants.SETTING_SKINSIZE_MEASURE);
          }
        }
        
      }
      
    }
  }

  protected override void CreateLanguagesGroup()
  {
    languagesGroup = new SettingsGroupStruct();
  }

  public override void AddSettingsPageLanguageItem(LanguageStruct language)
  {
    if (languagesGroup == null)
      CreateLanguagesGroup();
    // The skin manager refreshes the language icon and all existing toggles update their icons
    // before the new toggle is built; the new toggle sets its own flag icon below.
    k.skinManager.UpdateLanguageIcon(language.id);
    UpdateIcons();
    if (languagesGroup != null)
    {
      SettingStruct languageSetting = new SettingStruct();
      languageSetting.id = (kConstants.SETTING_PREFIX_LANGUAGES + language.id);
      languageSetting.text = language.caption;
      languageSetting.data = language;
      languageSetting.type = SettingType.Toggle;
      languageSetting.order = language.order;
      // The default language is always shown, even when it is marked not visible.
      languageSetting.visible = language.visible || kUtils.StringsEqual(language.id, kData.defaultLanguage);
      languageSetting.group = languagesGroup;
      languageSetting.SetDefaultIcons();
      languageSetting.SetAdditionalIcon(language.flags.icon);
      bool alreadyExists = false;
      // A setting with the same id is not added twice, so repeated calls for one language keep the
      // first toggle.
      for (int i = 0; i < languagesGroup.settings.Length; i++)
      {
        if (kUtils.StringsEqual(languagesGroup.settings[i].id, languageSetting.id))
        {
          alreadyExists = true;
          break;
        }
      }
      
      if (!(alreadyExists))
        languagesGroup.settings = Append(languagesGroup.settings, languageSetting);
      
    }
  }

  private void UpdatePendingSettings()
  {
    // The queue is emptied only on a pass where every entry was still unset and each could be
    // applied. An entry whose setting is still missing keeps clear false and is retried next
    // frame, and applied entries are marked hasBeenSet and skipped afterwards.
    bool clear = true;
    for (int i = 0; i < pendingSettings.Length; i++)
    {
      if (!(pendingSettings[i].hasBeenSet))
      {
        SettingStruct setting = GetSetting(pendingSettings[i].groupId, pendingSettings[i].id);
        if (setting != null)
        {
          // Switching a setting on first turns off all others in its group, so only one stays on;
          // a false request is applied alone.
          if (pendingSettings[i].state)
            ResetSettingStates(pendingSettings[i].groupId);
          setting.SetState(pendingSettings[i].state);
          pendingSettings[i].hasBeenSet = true;
        }
        else
          clear = false;
      }
      else
        clear = false;
      
    }
    
    if (clear) pendingSettings = new PendingSettingsStruct[0];
    
    
  }

  private void CheckSettingsResources()
  {
    for (int i = 0; i < groups.Length; ++i)
    {
      SettingsGroupStruct group = groups[i];
      group.CheckResources();
    }
  }

  protected override void Content(bool isRTL, UnityEngine.Event @event)
  {
    base.Content(isRTL, @event);
    // Copy of the skin's separator style, used only for the zero-height box at the end, so the
    // skin's own style is not changed.
    GUIStyle contentStyleEmpty = new GUIStyle("Settings Group Separator");
    bool mustDrawSeparator = false;
    guiChangeHandled = false;
    
    for (int i = 0; i < groups.Length; i++)
    {
      SettingsGroupStruct group = groups[i];
      if (group.visible)
      {
        // A separator goes between visible groups, never before the first.
        if (mustDrawSeparator)
          GUILayout.Box(string.Empty, "Settings Group Separator");
        mustDrawSeparator = true;
        GUILayout.BeginHorizontal();
        // In RTL the flexible space comes first and pushes the title to the right edge; toggle
        // rows mirror their icon and label order in the same way.
        if (isRTL)
        {
          GUILayout.FlexibleSpace();
          GUILayout.Label(group.text, "Settings Group Title");
        }
        else
        {
          GUILayout.Label(group.text, "Settings Group Title");
          GUILayout.FlexibleSpace();
        }
        
        GUILayout.EndHorizontal();
        for (int j = 0; j < group.settings.Length; j++)
        {
          SettingStruct setting = group.settings[j];
          if (setting.visible)
          {
            SettingType settingType = setting.type;
            if (settingType == SettingType.Toggle)
            {
              GUILayout.BeginHorizontal(string.Empty, "Settings Setting");
              if (isRTL)
              {
                GUILayout.FlexibleSpace();
                GUILayout.Label(setting.text, "Settings Toggle Label");
                if (setting.iconAdditional)
                  GUILayout.Box(setting.iconAdditional, "Settings Toggle Additional Icon");
                GUILayout.Box(!setting.state ? setting.iconDisabled : setting.iconEnabled, "Settings Toggle Icon");
              }
              else
              {
                GUILayout.Box(!setting.state ? setting.iconDisabled : setting.iconEnabled, "Settings Toggle Icon");
                if (setting.iconAdditional)
                  GUILayout.Box(setting.iconAdditional, "Settings Toggle Additional Icon");
                GUILayout.Label(setting.text, "Settings Toggle Label");
                GUILayout.FlexibleSpace();
              }
              
              GUILayout.EndHorizontal();
              // The row rect is captured once, on Repaint when layout rects are valid, and is
              // reused until ResetRect puts back NULLRECT.
              if (setting.rect == kConstants.NULLRECT && @event.type == EventType.Repaint)
                setting.rect = GUILayoutUtility.GetLastRect();
              // Clicks are handled only with a known rect, no scrolling and a fully opened page;
              // otherwise any pending press is dropped. A left MouseDown followed by a left
              // MouseUp on the same toggle fires DoSettingClick.
              if (setting.rect != kConstants.NULLRECT && !(isScrolling) && pageState == PageState.Opened)
              {
                if (setting.rect.Contains(@event.mousePosition))
                {
                  settingUnder = setting;
                  if (@event.type == EventType.MouseDown && @event.button == 0)
                    clickedSetting = setting;
                  else if (@event.type == EventType.MouseUp && @event.button == 0 && clickedSetting == setting)
                  {
                    k.events.DoSettingClick(group, setting);
                    clickedSetting = null;
                  }
                  
                }
              }
              else
                clickedSetting = null;
              
            }
            else if (settingType == SettingType.Slider)
            {
              GUILayout.BeginHorizontal(string.Empty, "Settings Setting");
              setting.sliderValue = GUILayout.HorizontalSlider(setting.sliderValue, setting.sliderMin, setting.sliderMax, "Settings Slider", "Settings Slider Thumb");
              GUILayout.EndHorizontal();
              // GUI.changed stays true for the rest of the pass once any control changes, so the
              // flag limits this to one DoSettingChange per Content call.
              if (!(guiChangeHandled) && GUI.changed)
              {
                k.events.DoSettingChange(group, setting, setting.sliderValue);
                guiChangeHandled = true;
              }
              
              if (setting.rect == kConstants.NULLRECT && @event.type == EventType.Repaint)
                setting.rect = GUILayoutUtility.GetLastRect();
              // The slider consumes mouse events, turning their type into Used; that marks the
              // mouse as over the slider, and the mark clears on the next event that is not
              // Layout, Repaint or Used.
              if (!(isMouseOverSlider))
                this.isMouseOverSlider = setting.rect.Contains(@event.mousePosition) && @event.type == EventType.Used;
              else if (@event.type != EventType.Layout && @event.type != EventType.Repaint && @event.type != EventType.Used)
                isMouseOverSlider = false;
              
              // Any consumed input event turns canScroll off; this code never sets it back to
              // true.
              if (@event.type != EventType.Layout && @event.type != EventType.Repaint)
                this.canScroll = canScroll && !(@event.type == EventType.Used);
              
            }
            
          }
          
        }
        
      }
      
    }
    
    contentStyleEmpty.fixedHeight = 0f;
    // A trailing zero-height box drawn with the copied separator style closes the content.
    GUILayout.Box(string.Empty, contentStyleEmpty, GUILayout.Height(0f));
  }

  public override void OnDisable()
  {
    base.OnDisable();
    // Dropping the hover and press references keeps a press from before the disable from
    // completing a click afterwards.
    clickedSetting = null;
    settingUnder = null;
  }

  public override void OnScreenResize(
    System.Object[] @params)
  {
    // Before initialization there are no groups to lay out.
    if (initialized)
    {
      UpdateRects();
    }
  }

  public override void OnScreenOrientationChanged(
    System.Object[] @params)
  {
    if (initialized)
    {
      UpdateRects();
    }
  }

  public override void OnCameraChanged(
    System.Object[] @params)
  {
    SettingsGroupStruct joystickGroup = this.GetGroup(kConstants.SETTING_GROUP_ID_JOYSTICK);
    // params[1] is read as the camera control; the joystick group is shown only for a
    // joystick-navigated camera while kGlobals.joystickAlignVisible is set, and a missing group or
    // control leaves it unchanged.
    kCameraControl cameraControl = @params[1] as kCameraControl;
    if (joystickGroup != null && cameraControl != null)
    {
      joystickGroup.SetVisible(cameraControl.HasFlag(CameraFlag.JoystickNavigated) && kGlobals.joystickAlignVisible);
    }
  }

  public override void OnLanguageChanged(
    System.Object[] @params)
  {
    // Numeric labels are rebuilt before the base handler runs.
    UpdateNumericalSettings();
    base.OnLanguageChanged(@params);
  }

  public override void OnSkinChanged(System.Object[] @params)
  {
    base.OnSkinChanged(@params);
    // Icons are refreshed after the base handler has processed the skin change.
    UpdateIcons();
  }

  public override void OnNarrationLanguagesChecked(
    System.Object[] @params)
  {
    UpdateIcons();
  }

  public override void OnReady()
  {
    UpdateIcons();
  }
}
