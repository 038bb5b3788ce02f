/*
 * Keeps the postforming records in memory, loads them from and saves them to a data file through
 * PostformingDataFileHandler, and lets callers look records up by description and optional stack.
 * LoadConfiguration must run first, because it creates the file object that SaveConfiguration
 * writes back. After loading, _postformings is the same collection as the file content, so changes
 * made through the Postformings property are what the next save writes. SetCurrentPostforming
 * stores the result of a lookup for the CurrentPostforming property.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

using Soldetia.Shared.Common.IO;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.Service.Interface.PostformingDataBaseModel;

namespace Soldetia.PC7000.Service
{
    /// <summary>
    /// Service-Klasse für Postforming-Daten (Schleifanweisungen) <para />
    /// (Reader und Writer)
    /// </summary>
    [Export(typeof(IPostformingDataService))]
    public class PostformingDataService : IPostformingDataService
    {
        #region Backingfelder

        private readonly PostformingDataFileHandler _postformingDataFileHandler = new PostformingDataFileHandler();
        private PostformingDatabaseFile _postformingDataFile;
        private Postformings _postformings = new Postformings();
        private Postforming _currentPostforming;
        
        #endregion Backingfelder

        #region Methodes

        /// <summary>
        /// Gibt alle aktiven Postformings zurück
        /// </summary>
        /// <returns></returns>
        public Postformings GetEnabledPostformings()
        {
            // The result is a new collection, but it holds the same record objects, so changing a
            // returned record also changes the stored one.
            var newPostformings = new Postformings();

            foreach (var postforming in _postformings)
            { 
                if (postforming.Enable == true)
                {
                    newPostformings.Add(postforming);
                }
            }
            
            return newPostformings;
        }

        /// <summary>
        /// Getter-Property für das aktuelle <see cref="Postforming" />
        /// </summary>
        public Postforming CurrentPostforming
        {
            get { return _currentPostforming; }
        }
        
        /// <summary>
        /// Getter-Property für die Postformings
        /// </summary>
        public Postformings Postformings
        {
            get
            {
                return _postformings;
            }
        }

        /// <summary>
        /// Lädt die Konfiguration
        /// </summary>
        public Postformings LoadConfiguration(string filename = null)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                // With a null or empty name, the handler keeps the file it used last time.
                _postformingDataFileHandler.FileInfo = new FileInfo(filename); 
            }

            _postformingDataFile = _postformingDataFileHandler.Load();
            // _postformings now points at the loaded file's own collection and no longer at the
            // one created by the field initializer.
            _postformings = _postformingDataFile.FileContent.Postformings;
            
            return _postformings;
        }

        /// <summary>
        /// Speichert die Konfiguration
        /// </summary>
        public void SaveConfiguration(string filename = null, Postformings postformings = null)
        {
            // Saving does nothing until LoadConfiguration has created the file object.
            if (_postformingDataFile == null)
            {
                return;
            }

            if (postformings != null)
            {
                // The items are copied before Clear, because the caller may pass the file's own
                // collection, for example the Postformings property; clearing it first would leave
                // nothing to copy back.
                var items = postformings.ToList();
                _postformingDataFile.FileContent.Postformings.Clear();
                foreach (var postforming in items)
                {
                    _postformingDataFile.FileContent.Postformings.Add(postforming);
                }
            }

            if (!string.IsNullOrEmpty(filename))
            {
                _postformingDataFileHandler.FileInfo = new FileInfo(filename); 
            }
            
            if (_postformingDataFile.FileContent != null)
            {
                // Sorting is done in place, so after a save the in-memory list uses the same order
                // as the saved file.
                _postformingDataFile.FileContent.Postformings.Sort();
                _postformingDataFileHandler.Save(_postformingDataFile);
            }            
        }
        
        /// <summary>
        /// Gibt ein <see cref="Postforming" /> nach Stack und Beschreibung zurück, sonst NULL
        /// </summary>
        public Postforming GetPostforming(string description, int stack = 0)
        {
            Postforming postformingItem = null;

            // A stack of 0 means the stack is ignored: the first record whose description matches,
            // without regard to case, is returned. Any other stack value must match as well.
            if (stack == 0)
            {
                postformingItem = _postformings.FirstOrDefault(postforming => postforming.Description != null &&
                                                                              postforming.Description.Equals(description, StringComparison.InvariantCultureIgnoreCase));
            }
            else
            {
                foreach (var tempPostforming in _postformings)
                {
                    if (tempPostforming.Description != null && tempPostforming.Description.Equals(description, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (tempPostforming.Stack.Equals(stack))
                        {
                            postformingItem = tempPostforming;
                            break;
                        }
                    }
                }
            }

            return postformingItem;
        }

        /// <summary>
        /// Legt das aktuelle <see cref="Postforming"/> nach seiner Beschreibung fest
        /// </summary>
        /// <param name="description"></param>
        public void SetCurrentPostforming(string description)
        {
            // The stack defaults to 0, so the first record with a matching description becomes
            // current, or null if no record matches.
            _currentPostforming = GetPostforming(description);
        }

        #endregion Methodes
    }
}
