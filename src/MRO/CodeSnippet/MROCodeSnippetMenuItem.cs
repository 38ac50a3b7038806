/*
 * Builds a menu tree of code snippet items. A base item holds a key, display text, an image and a
 * list of child items, and it returns an empty snippet unless a subclass overrides it.
 * AssembleMenuItems creates the root MRO entry and attaches the three interface snippet items
 * beneath it. Child lookup matches keys exactly, scanning a copy of the child list.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Injection;

namespace CYVIVEX.MRO.CodeSnippet
{
    class MROCodeSnippetMenuItem : ICodeSnippetMenuItem
    {
        private List<ICodeSnippetMenuItem> m_items = new List<ICodeSnippetMenuItem>();

        public MROCodeSnippetMenuItem(string key)
        {
            // A null or empty key is rejected, so every item has a key that GetItem can match
            // against.
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("key");

            Key = key;

            ImageTransparentColor = System.Drawing.Color.Magenta;
        }

        public string Key { get; set; }
        public string Text { get; set; }
        public bool Enabled { get { return true; } }
        public System.Drawing.Image Image { get; set; }
        public System.Drawing.Color? ImageTransparentColor { get; set; }
        public ICodeSnippetMenuItem[] Items { get { return m_items.ToArray(); } }

        public void AddItem(ICodeSnippetMenuItem item)
        {
            // Adding an item that is already in the list, as judged by Equals, leaves the list
            // unchanged.
            if (!m_items.Contains(item))
                m_items.Add(item);
        }

        public virtual string GetCodeSnippet()
        {
            return "";
        }

        public ICodeSnippetMenuItem GetItem(string key)
        {
			if (Items != null)
			{
				foreach (var item in Items)
				{
					if (item.Key.Equals(key))
						return item;
				}
			}

            return null;
        }

        public static MROCodeSnippetMenuItem AssembleMenuItems()
        {
            var itemMRO = new MROCodeSnippetMenuItem("MRO")
            {
                Text = "MRO",
                Image = CYVIVEX.Interface.Module.MRO.Properties.Resources.MRO
            };

            itemMRO.AddItem(new TaskOwnerCodeSnippetMenuItem("Implement ITaskOwner"));
            itemMRO.AddItem(new TaskCodeSnippetMenuItem("Implement ITask"));
            itemMRO.AddItem(new ConcatenatedTaskCodeSnippetMenuItem("Implement IConcatenatedTask"));

            return itemMRO;
        }
    }
}
