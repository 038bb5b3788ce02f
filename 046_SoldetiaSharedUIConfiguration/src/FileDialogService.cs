/*
 * Keeps an in-memory list of quick launch bar items and moves it between XML files, XML strings
 * and callers. Load and GetQuickLaunchBarConfiguration replace the list, Set adopts the caller's
 * collection, Add and Delete edit it, and Save writes whatever it currently holds. The file
 * handler is shared state: a file name given to Load or Save stays set, so later calls without a
 * name reuse it, and GetFileName reports it.
 */
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIConfiguration.Interface;
using Soldetia.Shared.WPF.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace Soldetia.Shared.UIConfiguration
{
    [Export(typeof(IUIConfigurationService))]
    public class FileDialogService : IUIConfigurationService
    {
        /// <summary>
        /// Working list; it is replaced by reference on load, parse or set, so it may be the very
        /// collection a caller passed in.
        /// </summary>
        private Collection<QuickLaunchBarConfigurationItem> _quickLaunchBarConfigurationItems =
            new Collection<QuickLaunchBarConfigurationItem>();

        private readonly UIConfigurationFileHandler _configurationFile = new UIConfigurationFileHandler();

        public IEnumerable<QuickLaunchBarConfigurationItem> GetAllQuickLaunchBarItems()
        {
            return UIConfiguration.InitializeAllKeys();
        }

        public IEnumerable<QuickLaunchBarConfigurationItem> GetAllFilteredQuickLaunchBarItems(IEnumerable<QuickLaunchBarConfigurationItem> filterItems)
        {
            var allKeys = GetAllQuickLaunchBarItems();
            // Materialises the filter once; the null check below runs first, so items is never
            // used while null.
            var items = filterItems as QuickLaunchBarConfigurationItem[] ?? filterItems?.ToArray();
            if (filterItems == null || !items.Any())
            {
                return allKeys;
            }

            var col = new Collection<QuickLaunchBarConfigurationItem>();
            // Keeps only keys whose SoftkeyType matches no filter item, so filters act as
            // exclusions: keys A, B and C filtered by B give A and C.
            foreach (var item in (from key in allKeys
                                  let ok = items.All(filterItem => key.SoftkeyType != filterItem.SoftkeyType)
                                  where ok
                                  select key))
            {
                col.Add(item);
            }
            return col;
        }

        public IEnumerable<QuickLaunchBarConfigurationItem> LoadQuickLaunchBarConfiguration(string filename = null)
        {
            // An empty name keeps the file set by an earlier call.
            if (!string.IsNullOrEmpty(filename))
            {
                _configurationFile.FileInfo = new FileInfo(filename);
            }
            var fileContent = _configurationFile.Load();
            _quickLaunchBarConfigurationItems = fileContent.FileContent.Col;
            return _quickLaunchBarConfigurationItems;
        }

        public IEnumerable<QuickLaunchBarConfigurationItem> GetQuickLaunchBarConfiguration(string str)
        {
            // Empties the collection object handed out earlier before the field is pointed at the
            // newly parsed one.
            _quickLaunchBarConfigurationItems.Clear();
            using (var stream = str.ToStream())
            {
                _quickLaunchBarConfigurationItems = stream.LoadFromXml<Collection<QuickLaunchBarConfigurationItem>>();
            }
            return _quickLaunchBarConfigurationItems;
        }

        public void SaveQuickLaunchBarConfiguration(string filename = null)
        {
            // The nested initializer sets Col on the FileContent instance that the
            // UIConfigurationFile constructor created; it does not create a new one.
            var fileContent = new UIConfigurationFile
            {
                FileContent =
                {
                    Col = _quickLaunchBarConfigurationItems,
                }
            };

            if (!string.IsNullOrEmpty(filename))
            {
                _configurationFile.FileInfo = new FileInfo(filename);
            }

            _configurationFile.Save(fileContent);
        }

        public string SetQuickLaunchBarConfiguration(Collection<QuickLaunchBarConfigurationItem> items)
        {
            // Stores the caller's reference, so later Add and Delete calls change the caller's
            // collection too.
            _quickLaunchBarConfigurationItems = items;
            string result;
            using (var stream = new MemoryStream())
            {
                stream.SaveToXml(_quickLaunchBarConfigurationItems);
                // In einen String umwandeln
                result = Encoding.UTF8.GetString(stream.ToArray());
            }
            return result;
        }


        /// <summary>
        /// Returns the count after adding, so 3 items become 4; duplicates are not checked.
        /// </summary>
        public int AddQuickLaunchBarItem(QuickLaunchBarConfigurationItem item)
        {
            _quickLaunchBarConfigurationItems.Add(item);
            return _quickLaunchBarConfigurationItems.Count;
        }

        public void DeleteQuickLaunchBarItem(QuickLaunchBarConfigurationItem item)
        {
            // Removes the first equal item; an absent item leaves the list unchanged.
            _quickLaunchBarConfigurationItems.Remove(item);
        }

        public void DeleteAllQuickLaunchBarItems()
        {
            _quickLaunchBarConfigurationItems.Clear();
        }

        public string GetFileName()
        {
            // Returns an empty string while the handler has no FileInfo.
            var fileName = "";
            if (_configurationFile.FileInfo != null)
            {
                fileName = _configurationFile.FileInfo.FullName;
            }

            return fileName;
        }
    }
}
