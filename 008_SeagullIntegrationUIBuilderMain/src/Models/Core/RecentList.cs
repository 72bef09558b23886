using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

using Caliburn.Micro;
using Action = System.Action;

using Seagull.Framework.Serialization;
using Seagull.Framework.Logging;
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
   /// <summary>
   /// This is the recent file list.
   /// </summary>
   [Serializable]
   [XmlRoot("RecentItems")]
   public class RecentList : BindableCollection<RecentItem>
   {
      /// <summary>
      /// Callback to raise 'PropertyChanged' events on the parent.
      /// </summary>
      public Action RecentItemPropertyChanged { get; set; }

      /// <summary>
      /// The version is part of the file name. Changing it makes Load look for a different file, so
      /// the list starts empty.
      /// </summary>
      static string _version = "1";
      static Log _log = new Log();
      private String _recentStoragePath = String.Empty;

      /// <summary>
      /// Constructor
      /// </summary>
      public RecentList()
      {
         // A failed folder creation is only logged. The path is still built, so a later Save fails
         // and logs instead of throwing.
         _recentStoragePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Seagull", "IntegrationBuilder");
         try
         {
            Directory.CreateDirectory(_recentStoragePath);
         }
         catch (Exception exception)
         {
            _log.Error("Unable to create folder {0}. Details: {1}", _recentStoragePath, exception.FlattenMessage());
         }
         // The result is LocalApplicationData\Seagull\IntegrationBuilder\RecentList.Default.1.xml.
         // GetStoragePath builds the same path for Load, so the two must stay in step.
         _recentStoragePath = System.IO.Path.Combine(_recentStoragePath, String.Format("RecentList.Default.{0}.xml", _version));
      }

      /// <summary>
      /// Gets the collection of pinned recent file entries.
      /// </summary>
      public ObservableCollection<RecentItem> PinnedItems
      {
         get
         {
            // Each call returns a new snapshot that is not kept in sync with this list. Pin
            // changes show only when the property is read again.
            return new ObservableCollection<RecentItem>(this.Where(item => item.IsPinned));
         }
      }

      /// <summary>
      /// Gets the collection of unpinned recent file entries.
      /// </summary>
      public ObservableCollection<RecentItem> UnPinnedItems
      {
         get
         {
            return new ObservableCollection<RecentItem>(this.Where(item => !item.IsPinned));
         }
      }

      /// <summary>
      /// Add a file to the recent files list. If the file
      /// is already in list, it is ignored.
      /// </summary>
      public void AddItem(String filePath)
      {
         // Paths match exactly and case-sensitively, so "C:\a.btw" and "c:\A.btw" are separate
         // entries. An existing entry is left in place and not moved to the front.
         var currentItems = this.Where(item => item.Path == filePath).ToList();
         if (currentItems != null && currentItems.Count >= 1)
         {
            return;
         }

         var addItem = new RecentItem();
         addItem.Path = filePath;

         // Hook up property change notifications before adding the item to the list.
         addItem.PropertyChanged += RecentItem_PropertyChanged;

         // The newest entry goes first, so trimming in FromXML drops from the end, the oldest
         // unpinned entries. The 25-item cap applies only on load, so the list can grow past it
         // during a session.
         this.Insert(0, addItem);
      }
      
      /// <summary>
      /// Deletes an entry from the recent files list.
      /// </summary>
      /// <param name="filePath"></param>
      public void DeleteItem(String filePath)
      {
			// Every entry with the path is removed, duplicates included. Each handler is unhooked,
			// so removed items no longer fire the callback.
			var currentItems = this.Where(item => item.Path == filePath).ToList();
			if (currentItems != null)
         {
				foreach (var currentItem in currentItems)
            {
               // Unhook our event handler
               currentItem.PropertyChanged -= RecentItem_PropertyChanged;
					this.Remove(currentItem);
            }
         }
      }

      /// <summary>
      /// Serializes an instance of the recent files list to an XML string.
      /// </summary>
      /// <returns></returns>
      public virtual string ToXML()
      {
         return Serializer.ToString(this);
      }

      /// <summary>
      /// Deserializes an instance of the recent files list from an XML string.
      /// </summary>
      /// <param name="xml"></param>
      /// <returns></returns>
      public static RecentList FromXML(string xml)
      {
         if (String.IsNullOrEmpty(xml))
            throw new ArgumentException("The xml string must not be empty or null.");

         RecentList recentList = Serializer.FromString<RecentList>(xml);

         //
         // Limit the number of items to 25 max by removing unpinned items.
         //
         while (recentList.Count > 25)
         {
            // Pinned items are never removed, so the list can stay above 25. Example: 30 items
            // with 28 pinned lose their 2 unpinned items and keep 28.
            var lastItem = recentList.LastOrDefault(item => !item.IsPinned);
            if (lastItem == null)
               break;

            recentList.Remove(lastItem);
         }

         //
         // Add property changed event handlers to the loaded recent items.
         //
         foreach (RecentItem item in recentList)
         {
            // Deserialized items do not pass through AddItem, so their handlers are hooked here.
            item.PropertyChanged += recentList.RecentItem_PropertyChanged;
         }

         return recentList;
      }

      /// <summary>
      /// Saves the recent file list to the user's app data folder.
      /// </summary>
      public void Save()
      {
         try
         {
            // The whole file is overwritten on each save. Failures are logged, not thrown.
            File.WriteAllText(_recentStoragePath, this.ToXML());
         }
         catch (Exception exception)
         {
            _log.Error("An error occurred while saving the recent file list. Details: {0}", exception.FlattenMessage());
         }
      }

      /// <summary>
      /// Loads the recent file list from the user's app data folder
      /// and creates an instance of this class.
      /// </summary>
      public static RecentList Load()
      {
         try
         {
            string xml = String.Empty;

            // get the path to the recent file list
            const bool createFolder = false;
            string recentStoragePath = GetStoragePath(createFolder);
            if (File.Exists(recentStoragePath))
            {
               xml = File.ReadAllText(recentStoragePath);
            }

            // A missing or blank file gives an empty list. Any other load error, including bad
            // XML, is logged and also gives an empty list.
            if (String.IsNullOrWhiteSpace(xml))
               return new RecentList();

            return FromXML(xml);
         }
         catch (Exception exception)
         {
            _log.Error("An error occurred while loading dock layout manager panel state. Details: {0}", exception.FlattenMessage());
            return new RecentList();
         }
      }
      #region utility

      /// <summary>
      /// Gets the path and creates the containing folder, if it doesn't exist.
      /// </summary>
      /// <param name="createFolder">Not used; the containing folder is always created.</param>
      /// <returns></returns>
      private static string GetStoragePath(bool createFolder)
      {
         string recentStoragePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Seagull", "IntegrationBuilder");
         try
         {
            Directory.CreateDirectory(recentStoragePath);
         }
         catch (Exception exception)
         {
            _log.Error("Unable to create folder {0}. Details: {1}", recentStoragePath, exception.FlattenMessage());
         }
         recentStoragePath = System.IO.Path.Combine(recentStoragePath, String.Format("RecentList.Default.{0}.xml", _version));
         return recentStoragePath;
      }

      /// <summary>
      /// Event handler to fire property changed events on our parent.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void RecentItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         // Copying to a local keeps the null check and the call on the same delegate, even if the
         // property is cleared in between.
         var cb = RecentItemPropertyChanged;
         if (cb != null)
         {
            cb();
         }
      }
      #endregion utility
   }

}
