/*
 * Bolds and expands the group header of a list box's selected entry after each selection change.
 * Setting the attached flag to true on a ListBox subscribes the selection handler, which queues
 * work on the list box's dispatcher. That work resets every group header to normal weight and then
 * bolds the selected entry's group. The group is found by walking up from the entry's container to
 * its Expander, or else by searching the list box for an Expander whose header text equals the
 * entry's SubModule property. Header text is reached through the Expander template's "HeaderSite"
 * toggle button and its "header" TextBlock.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace TelneVan.Aos.UI.WpfRD {
	public static class LibListBoxSelectedItemListener {
		public static readonly DependencyProperty HighlightGroupHeaderOnItemSelectedProperty =
			DependencyProperty.RegisterAttached(
				"HighlightGroupHeaderOnItemSelected", typeof(bool), typeof(LibListBoxSelectedItemListener),
				new FrameworkPropertyMetadata(OnHighlightGroupHeaderOnItemSelectedPropertyChangedCallback));

		public static bool GetHighlightGroupHeaderOnItemSelected(DependencyObject element) {
			return (bool)element.GetValue(HighlightGroupHeaderOnItemSelectedProperty);
		}

		public static void SetHighlightGroupHeaderOnItemSelected(DependencyObject element, bool value) {
			element.SetValue(HighlightGroupHeaderOnItemSelectedProperty, value);
		}

		/// <summary>
		/// Only a ListBox is affected: true hooks it once and false unhooks it; any other element
		/// changes nothing.
		/// </summary>
		private static void OnHighlightGroupHeaderOnItemSelectedPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ListBox vListBox) {
				vListBox.SelectionChanged -= OnListBoxSelectionChanged;
				if ((bool)e.NewValue == true) {
					vListBox.SelectionChanged += OnListBoxSelectionChanged;
				}
			}
		}

		private static void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e) {
			try {
				if (!(sender is ListBox vListBox)) {
					return;
				}
				Dispatcher vDispatcher = vListBox.Dispatcher;
				if (null == vDispatcher) {
					return;
				}
				// The work is queued rather than run inside the event, so it runs after the
				// selection change has finished being processed.
				vDispatcher.BeginInvoke(new Action(() => {
					// Items with no generated container yield null, and every helper below returns
					// early on null, so those items are skipped.
					foreach (object vItem in vListBox.Items) {
						var vListBoxItem = vListBox.ItemContainerGenerator.ContainerFromItem(vItem) as DependencyObject;
						Expander vExpander = FindVisualParent<Expander>(vListBoxItem);
						SetExpanderHeaderTextWeight(vExpander, FontWeights.Normal);
					}
					var vSelectedItemBoxItem = vListBox.ItemContainerGenerator.ContainerFromItem(vListBox.SelectedItem) as DependencyObject;
					Expander vExpanderOfSelectedItem = FindVisualParent<Expander>(vSelectedItemBoxItem);
					// No Expander is found when the selected entry has no generated container, for
					// example inside a collapsed group, so the group is looked up by header text
					// instead.
					if (null == vExpanderOfSelectedItem) {
						string vHeader = GetPropertyValue(vListBox.SelectedItem, "SubModule") as string;
						vExpanderOfSelectedItem = FindExpanderByHeaderText(vListBox, vHeader);
					}
					if (null != vExpanderOfSelectedItem) {
						SetExpanderHeaderTextWeight(vExpanderOfSelectedItem, FontWeights.Bold);
						vExpanderOfSelectedItem.IsExpanded = true;
					}
				}), null);
			} catch (AccessViolationException) {
				throw;
			}
		}

		private static void SetExpanderHeaderTextWeight(Expander valExpander, FontWeight valFontWeight) {
			if (null == valExpander) {
				return;
			}
			// A missing template part at either step leaves the weight unchanged.
			var vHeaderSite = FindChild<System.Windows.Controls.Primitives.ToggleButton>(valExpander, "HeaderSite");
			if (null == vHeaderSite) {
				return;
			}
			var vTextBlock = FindChild<TextBlock>(vHeaderSite, "header");
			if (null == vTextBlock) {
				return;
			}
			vTextBlock.FontWeight = valFontWeight;
		}

		/// <summary>
		/// Depth-first search in child order that returns the first T whose Name equals
		/// valChildName, or the first T at all when the name is empty. A T whose name does not
		/// match is not returned, but the search still goes inside it.
		/// </summary>
		private static T FindChild<T>(DependencyObject valParent, string valChildName) where T : DependencyObject {
			if (null == valParent) {
				return null;
			}
			T vFoundChild = null;
			int vChildrenCount = VisualTreeHelper.GetChildrenCount(valParent);
			for (int vI = 0; vI < vChildrenCount; vI++) {
				var vChild = VisualTreeHelper.GetChild(valParent, vI);
				if (!(vChild is T vFoundT)) {
					vFoundChild = FindChild<T>(vChild, valChildName);

					// If the child is found, break so we do not overwrite the found child. 
					if (null != vFoundChild)
						break;
					continue;
				}
				if (!string.IsNullOrEmpty(valChildName)) {
					if (!(vChild is FrameworkElement vChildFrameworkElement) || vChildFrameworkElement.Name != valChildName) {
						vFoundChild = FindChild<T>(vChild, valChildName);
						if (null != vFoundChild)
							break;
						continue;
					}
					vFoundChild = (T)vChild;
					break;
				}

				// Child element found.
				vFoundChild = (T)vChild;
				break;
			}
			return vFoundChild;
		}

		/// <summary>
		/// Walks upward one visual parent at a time and returns the nearest ancestor of type T, or
		/// null at the root.
		/// </summary>
		private static T FindVisualParent<T>(DependencyObject valChild) where T : DependencyObject {
			if (valChild == null) {
				return null;
			}
			var vParentObject = VisualTreeHelper.GetParent(valChild);
			if (null == vParentObject) {
				return null;
			}
			var vOutParent = vParentObject as T;
			if (vOutParent != null) {
				return vOutParent;
			}
			return FindVisualParent<T>(vParentObject);
		}

		/// <summary>
		/// Depth-first search for an Expander whose Header is a TextBlock with exactly
		/// valExpanderHeader as its text. The search does not go inside Expanders, and a null or
		/// empty header text never matches.
		/// </summary>
		private static Expander FindExpanderByHeaderText(DependencyObject valParent, string valExpanderHeader) {
			if (null == valParent) {
				return null;
			}
			Expander vFoundChild = null;
			int vChildrenCount = VisualTreeHelper.GetChildrenCount(valParent);
			for (int vI = 0; vI < vChildrenCount; vI++) {
				var vChild = VisualTreeHelper.GetChild(valParent, vI);
				if (!(vChild is Expander vFoundExpander)) {
					vFoundChild = FindExpanderByHeaderText(vChild, valExpanderHeader);

					// If the child is found, break so we do not overwrite the found child. 
					if (null != vFoundChild)
						break;
					continue;
				}
				if (!string.IsNullOrEmpty(valExpanderHeader)) {
					if (!(vChild is Expander vChildFrameWorkElement) || !(vChildFrameWorkElement.Header is TextBlock vHeaderTextBlock) || vHeaderTextBlock.Text != valExpanderHeader) {
						continue;
					}
					vFoundChild = (Expander)vChild;
					break;
				}
			}
			return vFoundChild;
		}

		/// <summary>
		/// Returns null when the instance, the property or its value is missing. Any reflection
		/// failure other than an access violation yields an empty string instead.
		/// </summary>
		private static object GetPropertyValue(object valInstance, string valPropertyName) {
			object vOut = null;
			if (null != valInstance && !string.IsNullOrWhiteSpace(valPropertyName)) {
				try {
					PropertyInfo vField = valInstance.GetType().GetProperty(valPropertyName);
					if (vField != null) {
						object vValue = vField.GetValue(valInstance, null);
						if (vValue != null) {
							vOut = vValue;
						}
					}
				}
				catch (AccessViolationException) {
					throw;
				}
				catch (Exception) {
					vOut = string.Empty;
				}
			}
			return vOut;
		}
	}
}
