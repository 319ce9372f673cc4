/*
 * Extends TreeView into a tree of captioned branches whose leaves are CheckBox controls. The tree
 * is built either from root/text pairs or from backslash-separated paths such as "A\B\C", where
 * missing segments before the last become TreeViewItems and the last becomes a CheckBox. Lookups
 * compare headers and captions without regard to case. The GetSubLevels overloads walk the tree
 * one level at a time and are shared by AddPath, SetCheck and IsChecked(path). Bulk operations set
 * IsChecked or IsEnabled across the items, and a flag remembers whether the last bulk call blocked
 * or unblocked them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TelneVan.Aos.UI.WpfControls {
  public class GSCheckedTreeViewWpf : TreeView {
    /// <summary>
    /// Set by BlockAllCheckBoxes and cleared by UnBlockAllCheckBoxes; checkboxes added afterwards
    /// are created enabled regardless of this flag.
    /// </summary>
    private bool _CheckBoxesAreBlocked = false;

    public bool CheckBoxesAreBlocked {
      get {
        return _CheckBoxesAreBlocked;
      }
    }

    #region Unbound Methods
    /// <summary>
    /// Agrega una nueva opción al árbol con el checkbox sin tildar
    /// </summary>
    public void AddCheck(string root, string text) {
      AddCheck(root, text, false);
    }
    /// <summary>
    /// Agrega una nueva opción al árbol indicando si debe estar tildado o no el checkbox
    /// </summary>
    public void AddCheck(string root, string text, bool valIsChecked) {
      // Holds the position of the first root whose header matches root (compared through ToUpper),
      // or -1 when none does and a new root must be made. Each call adds one checkbox, so adding
      // the same text twice yields two checkboxes.
      int index = -1;
      if (Items != null && Items.Count > 0) {
        string aux;
        // Every top-level item must be a TreeViewItem here, since the foreach casts each one.
        foreach (TreeViewItem tvi in Items) {
          aux = tvi.Header.ToString().ToUpper();
          if (aux.Equals(root.ToUpper())) {
            index = Items.IndexOf(tvi);
            break;
          }
        }
      }
      if (index >= 0) {
        ((TreeViewItem)Items[index]).Items.Add(NewCheckBoxText(text, valIsChecked));
      } else {
        // A root made here gets only a header, without the name, font size and colour that
        // AddPath's roots receive.
        TreeViewItem tvi = new TreeViewItem();
        tvi.Header = root;
        tvi.Items.Add(NewCheckBoxText(text, valIsChecked));
        Items.Add(tvi);
      }
    }

    /// <summary>
    /// Agrega un item con checkbox.
    /// </summary>
    private CheckBox NewCheckBoxText(string text, bool IsChecked) {
      // Builds the leaf control shared by AddCheck and AddPath; its Content holds the caption that
      // every later lookup compares against.
      var chk = new CheckBox();
      chk.Content = text;
      chk.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
      chk.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
      chk.Height = 16;
      chk.IsChecked = IsChecked;
      return chk;
    }
    #endregion Unbound Methods

    /// <summary>
    /// Expands only two levels, each root and its direct TreeViewItem children; deeper branches
    /// made by longer AddPath paths keep their state.
    /// </summary>
    public void ExpandAll() {
      if (Items != null && Items.Count > 0) {
        TreeViewItem tvi;
        foreach (object o in Items) {
          tvi = (TreeViewItem)o;
          tvi.IsExpanded = true;
          if (tvi.Items.Count > 0) {
            foreach (object item in tvi.Items) {
              TreeViewItem child = item as TreeViewItem;
              if (child != null) {
                child.IsExpanded = true;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Mirrors ExpandAll, collapsing only the roots and their direct TreeViewItem children.
    /// </summary>
    public void CollapseAll() {
      if (Items != null && Items.Count > 0) {
        TreeViewItem tvi;
        foreach (object o in Items) {
          tvi = (TreeViewItem)o;
          tvi.IsExpanded = false;
          if (tvi.Items.Count > 0) {
            foreach (object item in tvi.Items) {
              TreeViewItem child = item as TreeViewItem;
              if (child != null) {
                child.IsExpanded = false;
              }
            }
          }
        }
      }
    }

    public void CheckAllCheckBoxNodes() {
      // Passing null as the params array means nothing is excluded.
      CheckAllCheckBoxNodes(null);
    }


    /// <summary>
    /// Tilda todos los checkbox a excepción de aquellos que le indiquemos que no queremos que se tilden a través de un listado de items. Lista de Items a Excluir
    /// </summary>
    public void CheckAllCheckBoxNodes(params string[] valListOfItemsToExclude) {
      if (Items != null && Items.Count > 0) {
        foreach (TreeViewItem tvi in Items) {
          SetIsCheckedPropertyInCheckBoxsItems(tvi.Items, true, valListOfItemsToExclude);
        }
      }
    }

    /// <summary>
    /// Reaches checkboxes at two depths below a root: a direct child that is not a TreeViewItem is
    /// wrapped in a one-element array, while a TreeViewItem child contributes its own items. Only
    /// controls whose runtime type is exactly CheckBox change, and a caption equal to any excluded
    /// name (current culture, ignoring case) is left as is; with exclusions {"Admin"}, a checkbox
    /// captioned "ADMIN" keeps its state.
    /// </summary>
    private void SetIsCheckedPropertyInCheckBoxsItems(ItemCollection valItems, bool valIsChecked, string[] valListOfItemsToExclude) {
      foreach (object child in valItems) {
        System.Collections.IEnumerable childItems = child is TreeViewItem ? (System.Collections.IEnumerable)((TreeViewItem)child).Items : new object[] { child };
        foreach (var item in childItems) {
          bool continueSetIsChedckedProperty = true;
          if (item.GetType() == typeof(CheckBox)) {
            CheckBox chkItem = (CheckBox)item;
            if (valListOfItemsToExclude != null) {
              foreach (string itemName in valListOfItemsToExclude) {
                if (chkItem.Content.ToString().Equals(itemName, StringComparison.CurrentCultureIgnoreCase)) {
                  continueSetIsChedckedProperty = false;
                }
              }
            }
            if (continueSetIsChedckedProperty) {
              chkItem.IsChecked = valIsChecked;
            }
          }
        }
      }
    }

    /// <summary>
    /// A call with no arguments binds to this overload rather than the params one; both use the
    /// same helper, this one without exclusions.
    /// </summary>
    public void UncheckAllCheckBoxNodes() {
      if (Items != null && Items.Count > 0) {
        foreach (TreeViewItem tvi in Items) {
          SetIsCheckedPropertyInCheckBoxsItems(tvi.Items, false, null);
        }
      }
    }

    /// <summary>
    /// Destilda todos los checkbox a excepción de aquellos que se indiquen mediante la lista de items proporcionada. Lista de items a Excluir.
    /// </summary>
    /// <param name="valListOfItemsToExclude">Lista de items a excluir del uncheck</param>
    public void UncheckAllCheckBoxNodes(params string[] valListOfItemsToExclude) {
      if (Items != null && Items.Count > 0) {
        foreach (TreeViewItem tvi in Items) {
          SetIsCheckedPropertyInCheckBoxsItems(tvi.Items, false, valListOfItemsToExclude);
        }
      }
    }

    #region Datos
    /// <summary>
    /// Disables every CheckBox at any depth, since the helper recurses through all nested
    /// ItemsControl levels, unlike the two-level check helpers.
    /// </summary>
    public void BlockAllCheckBoxes() {
      _CheckBoxesAreBlocked = true;
      SetCheckBoxesIsEnabledProperty(Items, !_CheckBoxesAreBlocked);
    }

    public void UnBlockAllCheckBoxes() {
      _CheckBoxesAreBlocked = false;
      SetCheckBoxesIsEnabledProperty(Items, !_CheckBoxesAreBlocked);
    }
    #endregion  // Datos

    #region Lecturas
    /// <summary>
    /// Searches only CheckBox children directly under the first root whose header matches. Returns
    /// null when the root or caption is missing, and also when the checkbox is indeterminate.
    /// </summary>
    public bool? IsChecked(string root, string text) {
      bool? ret = null;
      if (Items != null && Items.Count > 0) {
        TreeViewItem tvi;
        foreach (object o in Items) {
          tvi = (TreeViewItem)o;
          string aux = tvi.Header.ToString().ToUpper();
          if (aux.Equals(root.ToUpper())) {
            foreach (var child in tvi.Items) {
              if (child.GetType() == typeof(CheckBox)) {
                CheckBox chk = (CheckBox)child;
                string chkContent = ((CheckBox)child).Content.ToString().ToUpper();
                if (chkContent.Equals(text.ToUpper())) {
                  ret = chk.IsChecked;
                  break;
                }
              }
            }
            // Stops after the first matching root even when the caption was not under it, so later
            // roots with the same header are never searched.
            break;
          }
        }
      }
      return ret;
    }
    #endregion Lecturas

    #region Helpers
    /// <summary>
    /// Paths with a leading or trailing backslash are ignored. The walk stops at the first CheckBox
    /// reached even if segments remain, so "A\B\X" sets B when B is a checkbox directly under root
    /// A. Nothing changes when a segment is not found or the path ends on a branch.
    /// </summary>
    public void SetCheck(string path, bool valIsChecked) {
      if (path.StartsWith("\\") || path.EndsWith("\\")) {
        return;
      }
      string[] words = path.Split('\\');
      object obj = this;
      foreach (string word in words) {
        obj = GetSubLevels(obj, word);
        if (obj == null)
          break;
        else {
          if (obj.GetType().Equals(typeof(CheckBox)))
            break;
        }
      }
      if (obj != null) {
        if (obj.GetType().Equals(typeof(CheckBox))) {
          ((CheckBox)obj).IsChecked = valIsChecked;
        }
      }
    }

    /// <summary>
    /// Keeps the tree itself enabled and applies valIsEnabled only to the roots; in WPF a disabled
    /// TreeViewItem also disables the items inside it.
    /// </summary>
    public void EnabledAllItems(bool valIsEnabled) {
      IsEnabled = true;
      foreach (TreeViewItem tvi in Items) {
        tvi.IsEnabled = valIsEnabled;
      }
    }

    /// <summary>
    /// Dispatches on the exact runtime type; a CheckBox or any other object yields null, which ends
    /// the path walk in callers.
    /// </summary>
    private object GetSubLevels(object valTree, string valLevel) {
      object ret = null;
      if (valTree.GetType().Equals(typeof(GSCheckedTreeViewWpf))) {
        ret = GetSubLevels((GSCheckedTreeViewWpf)valTree, valLevel);
      } else if (valTree.GetType().Equals(typeof(TreeViewItem))) {
        ret = GetSubLevels((TreeViewItem)valTree, valLevel);
      }
      return ret;
    }

    /// <summary>
    /// Returns the first direct child whose header (branch) or caption (checkbox) equals valLevel,
    /// ignoring case. Non-matching branches and checkboxes are skipped, but the first child of any
    /// other type ends the search with null.
    /// </summary>
    private object GetSubLevels(TreeViewItem valTree, string valLevel) {
      object ret = null;
      foreach (object item in valTree.Items) {
        if (item.GetType().Equals(typeof(TreeViewItem))) {
          if (!((TreeViewItem)item).Header.ToString().Equals(valLevel, StringComparison.CurrentCultureIgnoreCase)) {
            continue;
          }
          ret = item;
          break;
        } else if (item.GetType().Equals(typeof(CheckBox))) {
          if (!((CheckBox)item).Content.ToString().Equals(valLevel, StringComparison.CurrentCultureIgnoreCase)) {
            continue;
          }
          ret = item;
          break;
        }
        return ret;
      }
      return ret;
    }

    /// <summary>
    /// Same search as the TreeViewItem overload, applied to the root items.
    /// </summary>
    private object GetSubLevels(GSCheckedTreeViewWpf valTree, string valLevel) {
      object ret = null;
      foreach (object item in valTree.Items) {
        if (item.GetType().Equals(typeof(TreeViewItem))) {
          if (!((TreeViewItem)item).Header.ToString().Equals(valLevel, StringComparison.CurrentCultureIgnoreCase)) {
            continue;
          }
          ret = item;
          break;
        } else if (item.GetType().Equals(typeof(CheckBox))) {
          if (!((CheckBox)item).Content.ToString().Equals(valLevel, StringComparison.CurrentCultureIgnoreCase)) {
            continue;
          }
          ret = item;
          break;
        }
        return ret;
      }
      return ret;
    }

    /// <summary>
    /// Roots are added only when no root already has that header, while branches are always added.
    /// The element Name is "tvi" plus valName without dots; roots get size 14 and dark blue,
    /// branches size 12 and black.
    /// </summary>
    private void AddNode(ItemCollection refItems, string valName, string valPrompt, bool valIsRoot) {
      if (!valIsRoot || !RootExists(valPrompt)) {
        TreeViewItem tviNew = new TreeViewItem();
        tviNew.Name = "tvi" + valName.Replace(".", "");
        tviNew.Header = valPrompt;
        if (valIsRoot) {
          tviNew.FontSize = 14;
          tviNew.Foreground = Brushes.DarkBlue;
        } else {
          tviNew.FontSize = 12;
          tviNew.Foreground = Brushes.Black;
        }
        refItems.Add(tviNew);
      }
    }

    /// <summary>
    /// Compares headers with current-culture case-insensitive equality; an empty tree gives false.
    /// </summary>
    private bool RootExists(string valRootName) {
      bool ret = false;
      string aux;
      if (Items != null && Items.Count > 0) {
        foreach (TreeViewItem tvi in Items) {
          aux = tvi.Header.ToString();
          if (aux.Equals(valRootName, StringComparison.CurrentCultureIgnoreCase)) {
            ret = true;
            break;
          }
        }
      }
      return ret;
    }

    /// <summary>
    /// Creates only the missing part of the path and reuses existing segments, so adding a path
    /// twice changes nothing. Example: on an empty tree "A\B\C" adds root A, branch B under A and
    /// checkbox C under B; a later "A\D" reuses A and adds checkbox D under it. A one-segment path
    /// yields only a root.
    /// </summary>
    public void AddPath(string valPath) {
      if (valPath.StartsWith("\\") || valPath.EndsWith("\\")) {
        return;
      }
      string[] xWords = valPath.Split('\\');
      string sTipeWord = string.Empty;
      if (xWords != null && xWords.Length > 0) {
        sTipeWord = xWords[xWords.Length - 1];
      }
      object result = this;
      object anterior = null;
      foreach (string word in xWords) {
        result = GetSubLevels(result, word);
        if (result == null) {
          // Builds the element name from the segment: spaces and slashes removed, lowercased,
          // accented vowels and ñ turned into plain letters; "Órdenes de Compra" becomes
          // "ordenesdecompra".
          string name = word.Replace(" ", "").ToLower();
          name = name.Replace("á", "a");
          name = name.Replace("é", "e");
          name = name.Replace("í", "i");
          name = name.Replace("ó", "o");
          name = name.Replace("ú", "u");
          name = name.Replace("ñ", "n");
          name = name.Replace("/", "");
          // anterior is null only for the first segment, meaning no root matched it.
          if (anterior == null) {
            AddNode(Items, name, word, true);
            // AddNode appends, so the new root is the last item.
            result = Items[Items.Count - 1];
          } else if (word.Equals(sTipeWord)) {
            ((TreeViewItem)anterior).Items.Add(NewCheckBoxText(word, false));
          } else {
            TreeViewItem anteriorAux = (TreeViewItem)anterior;
            AddNode(anteriorAux.Items, name, word, false);
            result = anteriorAux.Items[anteriorAux.Items.Count - 1];
          }
        }
        // Becomes the parent searched for the next segment.
        anterior = result;
      }
    }

    /// <summary>
    /// Same walk as SetCheck, but a malformed path or one that does not end on a CheckBox returns
    /// false rather than null; null comes back only from an indeterminate checkbox.
    /// </summary>
    public bool? IsChecked(string valPath) {
      bool? chkValue = false;
      if (valPath.StartsWith("\\") || valPath.EndsWith("\\")) {
        return false;
      }
      string[] words = valPath.Split('\\');
      object obj = this;
      foreach (string word in words) {
        obj = GetSubLevels(obj, word);
        if (obj == null)
          break;
        else {
          if (obj.GetType().Equals(typeof(CheckBox)))
            break;
        }
      }
      if (obj != null) {
        if (obj.GetType().Equals(typeof(CheckBox))) {
          chkValue = ((CheckBox)obj).IsChecked;
        }
      }
      return chkValue;
    }
    #endregion // Helpers

    /// <summary>
    /// Recorre la jerarquia del arbol, buscando los checkbox contenidos en TreeViewItem
    /// </summary>
    private static void SetCheckBoxesIsEnabledProperty(System.Collections.IEnumerable collection, bool valIsEnabled) {
      // Recurses through any ItemsControl, so every CheckBox at any depth is reached; a CheckBox's
      // own content is not searched.
      if (collection != null) {
        foreach (var child in collection) {

          if (child is CheckBox) {
            (child as CheckBox).IsEnabled = valIsEnabled;

          } else if (child is ItemsControl) {
            SetCheckBoxesIsEnabledProperty((child as ItemsControl).Items, valIsEnabled);
          }
        }
      }
    }
  }
}
