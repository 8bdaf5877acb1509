/*
 * Turns a help entry into a scrolling column of header, text and image widgets. The entry arrives
 * as the data object of ActivateCore. GetLocalization supplies a markup string.
 * FindHelpInfoMatches splits that string at its <h1>, <img=…/>, <link=…/> and <br/> tags into
 * typed items in document order. ActivateCore then clones one prefab per item into the shared
 * items container. DefineType classifies each tag by which of the four static regexes matches it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Binding;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class HelpInfoTab : AnItemsTab
    {
        [Header("Prefabs")]
        [SerializeField] private Text _headerPrefab;
        [SerializeField] private Text _textPrefab;
        [SerializeField] private Image _imagePrefab;
        
        /// <summary>
        /// Set on each activation from the data object; HeaderText and SomeText read it, so
        /// bindings need an activation with a HelpEntry before they can resolve.
        /// </summary>
        private HelpEntry _entry;

        /// <summary>
        /// Replaced on every activation with the freshly parsed items, already sorted by their
        /// position in the markup.
        /// </summary>
        private List<HelpInfoItem> _helpInfoItems;
        
        [Bindable] public string HeaderText => _entry.Item;
        /// <summary>
        /// Parent and Item are joined with no separator, so Parent "Ships" and Item "Cannons" give
        /// "ShipsCannons".
        /// </summary>
        [Bindable] public string SomeText => _entry.Parent + _entry.Item;

        public void Open(HelpEntry entry)
        {
            OpenWindow(entry);
        }

        protected override void ActivateCore(object data)
        {
            _entry = data as HelpEntry;

            // The container is emptied first so widgets from a previously shown entry are not left
            // above the new ones.
            ClearContainer(_itemsContainer);
            
            ResetScrollPosition();

            _helpInfoItems = FindHelpInfoMatches(GetLocalization(_entry));

            foreach (var item in _helpInfoItems)
            {
                // Only Text, Header and Image have cases here, so items classified as Link produce
                // no widget.
                switch (item.infoType)
                {
                    case HelpInfoType.Text:
                        Text textWidget = Instantiate(_textPrefab, _itemsContainer);
                        textWidget.text = item.value;
                        // SetActive(true) makes the clone visible even when the prefab itself is
                        // kept inactive.
                        textWidget.gameObject.SetActive(true);
                        break;
                    case HelpInfoType.Header:
                        Text headerWidget = Instantiate(_headerPrefab, _itemsContainer);
                        headerWidget.text = item.value;
                        headerWidget.gameObject.SetActive(true);
                        break;
                    case HelpInfoType.Image:
                        Image imageWidget = Instantiate(_imagePrefab, _itemsContainer);
                        // The image item's value is the text captured between "<img=" and "/>",
                        // used directly as the sprite name.
                        imageWidget.Set(Game.ResourceProvider.GetSprite(item.value));
                        imageWidget.gameObject.SetActive(true);
                        break;
                }
            }
            
        }

        private string GetLocalization(HelpEntry entry)
        {
            // The markup is a literal inside this method; the entry argument is not read.
            string testString = @"
<h1>PEW-PEW</h1>
asdasdas asdas Lasdf ASDF RT QEWrfdkj qjewfk qkjwbf kj qwefk bkqj ekj qkjeqkwje kjqke jkqj kjewk jqkjek jk kqjewj kwe
<br/>
asdasdas asdas Lasdf ASDF RT QEWrfdkj qjewfk qkjwbf kj qwefk bkqj ekj qkjeqkwje kjqke jkqj kjewk jqkjek jk kqjewj kwe
<img=0_hero/>
<img=1_hero/>
<h1>PEW-PEW-pew</h1>
asdasdas asdas Lasdf ASDF RT QEWrfdkj qjewfk qkjwbf kj qwefk bkqj ekj qkjeqkwje kjqke jkqj kjewk jqkjek jk kqjewj kwe asdasdas 
asdas Lasdf ASDF RT QEWrfdkj qjewfk qkjwbf kj qwefk bkqj ekj qkjeqkwje kjqke jkqj kjewk jqkjek jk kqjewj kwe
asdasdas asdas Lasdf ASDF RT QEWrfdkj qjewfk qkjwbf kj qwefk bkqj ekj qkjeqkwje kjqke jkqj kjewk jqkjek jk kqjewj kwe
<img=2_hero/>
asdasdas asdas Lasdf ASDF RT QEWrfdkj qjewfk qkjwbf kj qwefk bkqj ekj qkjeqkwje kjqke jkqj kjewk jqkjek jk kqjewj kwe
";

            // Newlines are replaced by spaces so line breaks inside a paragraph do not reach the text
            // widgets; only <br/> splits paragraphs.
            testString = testString.Replace("\n", " ");
            
            return testString;
        }

        /// <summary>
        /// Each pattern uses a lazy group, so a match ends at the first closing "&lt;/h1&gt;" or
        /// "/&gt;" after its opening, and Singleline lets the group span newlines; group 1 holds
        /// the payload, while the break pattern has no group.
        /// </summary>
        private static readonly Regex RHeader1 = new Regex("<h1>(.+?)</h1>", RegexOptions.Singleline);
        private static readonly Regex RImage = new Regex("<img=(.+?)/>", RegexOptions.Singleline);
        private static readonly Regex RLink = new Regex("<link=(.+?)/>", RegexOptions.Singleline);
        private static readonly Regex RBreak = new Regex("<br/>", RegexOptions.Singleline);

        private List<HelpInfoItem> FindHelpInfoMatches(string s)
        {
            List<HelpInfoItem> helpOutput =  new List<HelpInfoItem>();
            
            // All four kinds of tag are pooled into one list so they can be walked together in
            // string order.
            List<Match> matches = new List<Match>();
            foreach (Match match in RHeader1.Matches(s))
            {
                matches.Add(match);
            }     
            
            foreach (Match match in RBreak.Matches(s))
            {
                matches.Add(match);
            }            
            
            foreach (Match match in RImage.Matches(s))
            {
                matches.Add(match);
            }            
            
            foreach (Match match in RLink.Matches(s))
            {
                matches.Add(match);
            }
            
            // Sorting by Index lets the loop below slice the text between consecutive tags with
            // previousMatchIndex.
            matches = matches.OrderBy(m => m.Index).ToList();

            int previousMatchIndex = 0;
            foreach (Match match in matches)
            {
                // For "<h1>A</h1>x<br/>y" the header spans 0–9 and the break starts at 11, so at
                // the break this slice is Substring(10, 1) = "x", giving Header "A", Text "x" and,
                // after the loop, Text "y".
                string remain = s.Substring(previousMatchIndex, match.Index - previousMatchIndex);
                // Whitespace-only gaps are dropped, but kept text is stored untrimmed, surrounding
                // spaces included.
                if (remain.Trim().Length > 0)
                {
                    helpOutput.Add(new HelpInfoItem(HelpInfoType.Text, remain, previousMatchIndex));
                }
                // A break emits no item of its own; it only ends the current text run, so the text
                // on either side becomes two separate Text items.
                if (!RBreak.IsMatch(match.Value)) // if not breakline
                {
                    helpOutput.Add(new HelpInfoItem(DefineType(match), match.Groups[1].Value, match.Index ));
                }
               
                // The next gap starts right after this tag, so the tag markup itself never reaches
                // a text item.
                previousMatchIndex = match.Index + match.Length;
            }
            
            // Everything after the last tag, up to the end of s, becomes the trailing text.
            string last = s.Substring(previousMatchIndex, s.Length - previousMatchIndex);
            if (last.Trim().Length > 0)
            {
                helpOutput.Add(new HelpInfoItem(HelpInfoType.Text, last, previousMatchIndex));
            }

            // Items are already appended in ascending index order, so this sort leaves their order
            // as built.
            helpOutput = helpOutput.OrderBy(m => m.index).ToList();
            
            return helpOutput;
        }

        private HelpInfoType DefineType(Match match)
        {
            // Starts as Text and each later check overrides an earlier one; a match value comes
            // from a single pattern, so normally one check fires, e.g. "<img=a/>" matches only
            // RImage and yields Image.
            HelpInfoType type = HelpInfoType.Text;
            if (RHeader1.IsMatch(match.Value))
            {
                type = HelpInfoType.Header;
            }
            if (RImage.IsMatch(match.Value))
            {
                type = HelpInfoType.Image;
            }

            if (RLink.IsMatch(match.Value))
            {
                type = HelpInfoType.Link;
            }
            
            return type;
        }
    }
}
