/*
 * Builds the quick launch bar key definitions as one ordered list of
 * QuickLaunchBarConfigurationItem entries, held in a private field and exposed through Col.
 * InitializeSoftkeys appends ten fixed machine-function keys, each carrying an integer.
 * InitializeUserSoftkeys appends thirty user keys with no integer. Neither method clears the list,
 * so repeated calls append duplicates. InitializeAllKeys runs both on a fresh instance in that
 * order and returns its list of forty.
 */
using System.Collections.ObjectModel;
using Soldetia.Shared.UIConfiguration.Interface;

namespace Soldetia.Shared.UIConfiguration
{
    /// <summary>
    /// Used as the type argument of UIConfigurationFile; its only state is the _col list.
    /// </summary>
    public class UIConfiguration : Common.IO.IFileBase
    {
        /// <summary>
        /// Get returns the live list, so callers that add or remove items change this instance's
        /// content. Set replaces the list outright; after setting null, the next Add in either
        /// Initialize method throws NullReferenceException.
        /// </summary>
        public Collection<QuickLaunchBarConfigurationItem> Col
        {
            get { return _col; }
            set {_col = value; }
        }

        #region initialize methods

        /// <summary>
        /// Appends ten keys, each pairing a SoftkeyType with an integer. The integers rise from 768
        /// to 776 in call order and then jump to 778 for the laser key, so no entry here uses 777.
        /// Nine entries use SoftkeyState.One; only the feed key uses SoftkeyState.Two.
        /// </summary>
        public void InitializeSoftkeys()
        {
            // One local is reused for every entry; each Add stores the current reference, so
            // reassigning item afterwards leaves earlier list entries untouched.
            QuickLaunchBarConfigurationItem item;

            // Constructor arguments here are, in order: two WPF pack URI image paths into the
            // Soldetia.Shared.WPF.Resources assembly, a base name, two names formed from the base
            // plus a suffix, the base plus _TP, the state, the type and the integer. This first
            // entry uses the _small and _large suffixes, where later entries use _inactive and
            // _active.
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_Spanndruck_klein.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_Spanndruck_gross.png", "SK_SpanPressure",
                    "SK_SpanPressure_small", "SK_SpanPressure_large", "SK_SpanPressure_TP", SoftkeyState.One,
                    SoftkeyType.Spannpressure, 768);
            // Add appends at the end, so the order of these blocks fixes each key's index in Col.
            // InitializeAllKeys runs this method first, so these ten keys take indices 0 to 9
            // there.
            this._col.Add(item);

            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_Vorritzer_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_Vorritzer_aktiv.png", "SK_PreScratch",
                    "SK_PreScratch_inactive", "SK_PreScratch_active", "SK_PreScratch_TP", SoftkeyState.One,
                    SoftkeyType.PreScratch, 769);
            this._col.Add(item);

            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_Lufkissen_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_Lufkissen_aktiv.png", "SK_Hovercraft",
                    "SK_Hovercraft_inactive", "SK_Hovercraft_active", "SK_Hovercraft_TP", SoftkeyState.One,
                    SoftkeyType.Hovercraft, 770);
            this._col.Add(item);

            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_Schnittlaenge_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_Schnittlaenge_aktiv.png", "SK_CuttingLength",
                    "SK_CuttingLength_inactive", "SK_CuttingLength_active", "SK_CuttingLength_TP", SoftkeyState.One,
                    SoftkeyType.CuttingLength, 771);
            this._col.Add(item);

            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_Saege_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_Saege_aktiv.png", "SK_SawEngine",
                    "SK_SawEngine_inactive", "SK_SawEngine_active", "SK_SawEngine_TP", SoftkeyState.One,
                    SoftkeyType.Sawengine, 772);
            this._col.Add(item);

            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_Anpressen_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_Anpressen_aktiv.png",
                    "SK_Pressure", "SK_Pressure_inactive", "SK_Pressure_active", "SK_Pressure_TP", SoftkeyState.One,
                    SoftkeyType.Pressure, 773);
            this._col.Add(item);

            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_Besaeumen_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_Besaeumen_aktiv.png", "SK_TrimmMeasure",
                    "SK_TrimmMeasure_inactive", "SK_TrimmMeasure_active", "SK_TrimmMeasure_TP", SoftkeyState.One,
                    SoftkeyType.TrimmMeasure, 774);
            this._col.Add(item);

            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_Etikettdrucken_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_Etikettdrucken_aktiv.png", "SK_Labelprint",
                    "SK_Labelprint_inactive", "SK_Labelprint_active", "SK_Labelprint_TP", SoftkeyState.One,
                    SoftkeyType.Labelprint, 775);
            this._col.Add(item);

            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_Vorschub_manuell.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_Vorschub_auto.png",
                    "SK_Feed", "SK_Feed_man", "SK_Feed_auto", "SK_Feed_TP", SoftkeyState.Two, SoftkeyType.Feed,
                    776);
            // The feed key is the only fixed key with SoftkeyState.Two. Its state names end in
            // _man and _auto rather than _inactive and _active. On a fresh instance it sits at
            // index 8 and carries 776.
            this._col.Add(item);

            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_Laser_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_Laser_aktiv.png", "SK_Laser",
                    "SK_Laser_inactive", "SK_Laser_active", "SK_Laser_TP", SoftkeyState.One,
                    SoftkeyType.Lasercut, 778);
            // The laser key is the tenth and last fixed entry, at index 9 with integer 778. For
            // the first nine keys the integer minus 768 equals the index, but not here: 778 − 768
            // = 10.
            this._col.Add(item);
        }

        /// <summary>
        /// Appends thirty user keys through constructor forms that take no integer. The types pair
        /// up: SelectN goes to SK_User(2N−1) and ChoseN to SK_User(2N), so Select1 and Chose1 are
        /// User1 and User2, and Select15 and Chose15 are User29 and User30. States and images
        /// follow a five-entry cycle of One, One, Two, Two, Three that runs independently of the
        /// Select/Chose alternation. For example, Select3 at User5 gets Three, while Chose3 at
        /// User6 gets One.
        /// </summary>
        public void InitializeUserSoftkeys()
        {
            QuickLaunchBarConfigurationItem item;

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_aktiv.png", "SK_User1",
                    "SK_User1_1", "SK_User1_2", "SK_User1_TP", SoftkeyState.One, SoftkeyType.Select1);
            // Single-state user keys still pass two image paths, two names ending _1 and _2, and a
            // _TP name: the same shape as the fixed keys minus the integer. In the list from
            // InitializeAllKeys, User1 lands at index 10.
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_aktiv.png", "SK_User2",
                    "SK_User2_1", "SK_User2_2", "SK_User2_TP", SoftkeyState.One, SoftkeyType.Chose1);
            // User2 uses the 1er_Softkey image pair, the second step of the image cycle, which
            // repeats at User7, User12, User17, User22 and User27.
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_2_aktiv.png", "SK_User3",
                    "SK_User3_1", "SK_User3_2", "SK_User3_TP", SoftkeyState.Two, SoftkeyType.Select2);
            // Two-state keys pass two image paths whose names differ only in the _1/_2 part before
            // _aktiv. Here that is the 2er_Vorwahl pair, which is reused at every fifth entry from
            // User3 on.
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_links_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_rechts_aktiv.png",
                    "SK_User4", "SK_User4_1", "SK_User4_2", "SK_User4_TP", SoftkeyState.Two, SoftkeyType.Chose2);
            // User4 ends the Two-state part of the cycle with the 2er_Softkey_links and rechts
            // images, which recur at User9, User14, User19, User24 and User29.
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_2_aktiv.png", "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_3_aktiv.png",                  "SK_User5", "SK_User5_1", "SK_User5_2", "SK_User5_3", "SK_User5_TP", SoftkeyState.Three,
                    SoftkeyType.Select3);
            // Three-state keys use a longer overload: three image paths, then the base name, three
            // names ending _1 to _3, and the _TP name. Every Three entry (User5, 10, 15, 20, 25
            // and 30) uses the same three 3er_Vorwahl images.
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_aktiv.png", "SK_User6",
                    "SK_User6_1", "SK_User6_2", "SK_User6_TP", SoftkeyState.One, SoftkeyType.Chose3);
            // From User6 the cycle restarts with the 1er_Vorwahl pair used by User1, but now on a
            // Chose key. Because the cycle has an odd length of five while Select and Chose
            // alternate every entry, each image set switches between Select and Chose types on
            // successive cycles.
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_aktiv.png",
                    "SK_User7", "SK_User7_1", "SK_User7_2", "SK_User7_TP", SoftkeyState.One, SoftkeyType.Select4);
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_2_aktiv.png", "SK_User8",
                    "SK_User8_1", "SK_User8_2", "SK_User8_TP", SoftkeyState.Two, SoftkeyType.Chose4);
            this._col.Add(item);

            // User9 is Select5. It shares the 2er_Softkey image pair and SoftkeyState.Two with
            // User4, which is Chose2.
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_links_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_rechts_aktiv.png",
                    "SK_User9", "SK_User9_1", "SK_User9_2", "SK_User9_TP", SoftkeyState.Two, SoftkeyType.Select5);
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_2_aktiv.png", "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_3_aktiv.png",                "SK_User10", "SK_User10_1", "SK_User10_2", "SK_User10_3",
                    "SK_User10_TP", SoftkeyState.Three, SoftkeyType.Chose5);
            // The second three-state key, User10, is Chose5, whereas the first, User5, was
            // Select3. After this Add the method has appended ten user keys, two full cycles.
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_aktiv.png", "SK_User11",
                    "SK_User11_1", "SK_User11_2", "SK_User11_TP", SoftkeyState.One, SoftkeyType.Select6);
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_aktiv.png", "SK_User12",
                    "SK_User12_1", "SK_User12_2", "SK_User12_TP", SoftkeyState.One, SoftkeyType.Chose6);
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_2_aktiv.png", "SK_User13",
                    "SK_User13_1", "SK_User13_2", "SK_User13_TP", SoftkeyState.Two, SoftkeyType.Select7);
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_links_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_rechts_aktiv.png",
                    "SK_User14", "SK_User14_1", "SK_User14_2", "SK_User14_TP", SoftkeyState.Two, SoftkeyType.Chose7);
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_2_aktiv.png", "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_3_aktiv.png",                "SK_User15", "SK_User15_1", "SK_User15_2", "SK_User15_3",
                    "SK_User15_TP", SoftkeyState.Three, SoftkeyType.Select8);
            // User15 closes the third cycle. In a list from InitializeAllKeys it sits at index 24,
            // since user key n lands at index 9 + n.
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_aktiv.png", "SK_User16",
                    "SK_User16_1", "SK_User16_2", "SK_User16_TP", SoftkeyState.One, SoftkeyType.Chose8);
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_aktiv.png", "SK_User17",
                    "SK_User17_1", "SK_User17_2", "SK_User17_TP", SoftkeyState.One, SoftkeyType.Select9);
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_2_aktiv.png", "SK_User18",
                    "SK_User18_1", "SK_User18_2", "SK_User18_TP", SoftkeyState.Two, SoftkeyType.Chose9);
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_links_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_rechts_aktiv.png",
                    "SK_User19", "SK_User19_1", "SK_User19_2", "SK_User19_TP", SoftkeyState.Two, SoftkeyType.Select10);
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_2_aktiv.png", "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_3_aktiv.png",                 "SK_User20", "SK_User20_1",
                    "SK_User20_2", "SK_User20_3", "SK_User20_TP", SoftkeyState.Three, SoftkeyType.Chose10);
            // User20 ends the fourth cycle at index 29 of the combined list; its Chose10 pairs
            // with Select10 at User19.
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_aktiv.png", "SK_User21",
                    "SK_User21_1", "SK_User21_2", "SK_User21_TP", SoftkeyState.One, SoftkeyType.Select11);
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_aktiv.png", "SK_User22",
                    "SK_User22_1", "SK_User22_2", "SK_User22_TP", SoftkeyState.One, SoftkeyType.Chose11);
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_2_aktiv.png", "SK_User23",
                    "SK_User23_1", "SK_User23_2", "SK_User23_TP", SoftkeyState.Two, SoftkeyType.Select12);
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_links_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_rechts_aktiv.png",
                    "SK_User24", "SK_User24_1", "SK_User24_2", "SK_User24_TP", SoftkeyState.Two, SoftkeyType.Chose12);
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_2_aktiv.png", "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_3_aktiv.png",                 "SK_User25", "SK_User25_1", "SK_User25_2",
                    "SK_User25_3", "SK_User25_TP", SoftkeyState.Three, SoftkeyType.Select13);
            // User25, Select13, is the fifth three-state key.
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Vorwahl_aktiv.png", "SK_User26",
                    "SK_User26_1", "SK_User26_2", "SK_User26_TP", SoftkeyState.One, SoftkeyType.Chose13);
            this._col.Add(item);

            //Button wird zum Select Key
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_inaktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_1er_Softkey_aktiv.png", "SK_User27",
                    "SK_User27_1", "SK_User27_2", "SK_User27_TP", SoftkeyState.One, SoftkeyType.Select14);
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Vorwahl_2_aktiv.png", "SK_User28",
                    "SK_User28_1", "SK_User28_2", "SK_User28_TP", SoftkeyState.Two, SoftkeyType.Chose14);
            this._col.Add(item);

            // User29 carries Select15, the last Select type added, and uses the Two-state
            // 2er_Softkey pair like every fifth entry from User4.
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_links_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_2er_Softkey_rechts_aktiv.png",
                    "SK_User29", "SK_User29_1", "SK_User29_2", "SK_User29_TP", SoftkeyState.Two, SoftkeyType.Select15);
            this._col.Add(item);

            //Button wird zum ChooseButton
            item = new QuickLaunchBarConfigurationItem("/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_1_aktiv.png",
                    "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_2_aktiv.png", "/Soldetia.Shared.WPF.Resources;component/Images/SK_3er_Vorwahl_3_aktiv.png",                 "SK_User30", "SK_User30_1", "SK_User30_2",
                    "SK_User30_3", "SK_User30_TP", SoftkeyState.Three, SoftkeyType.Chose15);
            // The final entry, User30 with Chose15, completes thirty user keys in six full cycles.
            // In the combined list it is index 39, the last of forty.
            this._col.Add(item);
        }

        #endregion

        public void SetDefault()
        {
            
        }

        /// <summary>
        /// Builds the complete key list on a new UIConfiguration, so each call returns a separate
        /// collection that callers can change without affecting the results of other calls.
        /// </summary>
        public static Collection<QuickLaunchBarConfigurationItem> InitializeAllKeys()
        {
            var uiConfig = new UIConfiguration();
            // InitializeSoftkeys runs before InitializeUserSoftkeys, so the fixed keys occupy
            // indices 0 to 9 and the user keys 10 to 39. Swapping the two calls would shift every
            // index.
            uiConfig.InitializeSoftkeys();
            uiConfig.InitializeUserSoftkeys();

            // Returns the instance's own list through Col. The temporary UIConfiguration is not
            // kept, so only the collection stays reachable.
            return uiConfig.Col;
        }        

        #region private

        /// <summary>
        /// Created with the object so both Initialize methods can Add at once. It is the only
        /// storage behind Col, shared by every method of the class.
        /// </summary>
        private Collection<QuickLaunchBarConfigurationItem> _col = new Collection<QuickLaunchBarConfigurationItem>();

        #endregion
    }
}
