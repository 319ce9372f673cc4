/*
 * Pages ItemsSource into the read-only View property. The constructor builds previous and next
 * buttons around a page label. Every change ends in RefreshView, which recounts pages, clamps
 * _currentPage, copies the current slice into a new list for View and rewrites the label.
 * Replacing ItemsSource or PageSize returns to the first page. Collection-changed events from an
 * observable source only refresh, which keeps the page when it still exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.UI.WpfControls
{
	/// <summary>
	/// Pager over ItemsSource: View holds the items of the current page (PageSize items each), which
	/// a GSDataGrid shows through its BindingNavigator property. The buttons and PageUp/PageDown in
	/// the host window move between pages.
	/// </summary>
	public class GSBindingNavigator : UserControl
	{
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(GSBindingNavigator),
			new UIPropertyMetadata(null, ItemsSourcePropertyChanged));

		public static readonly DependencyProperty PageSizeProperty = DependencyProperty.Register("PageSize", typeof(int), typeof(GSBindingNavigator),
			new UIPropertyMetadata(50, PageSizePropertyChanged));

		private static readonly DependencyPropertyKey ViewPropertyKey = DependencyProperty.RegisterReadOnly("View", typeof(IEnumerable), typeof(GSBindingNavigator), new PropertyMetadata(null));

		public static readonly DependencyProperty ViewProperty = ViewPropertyKey.DependencyProperty;

		private readonly TextBlock _lblPage;
		/// <summary>
		/// Zero-based page index. RefreshView keeps it between 0 and pageCount - 1, or at 0 when
		/// there are no pages.
		/// </summary>
		private int _currentPage;

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public int PageSize
		{
			get { return (int)GetValue(PageSizeProperty); }
			set { SetValue(PageSizeProperty, value); }
		}

		public IEnumerable View
		{
			get { return (IEnumerable)GetValue(ViewProperty); }
		}

		public GSBindingNavigator()
		{
			Button btnPrevious = new Button { Content = "<", MinWidth = 24, Focusable = false };
			btnPrevious.Click += (sender, e) => MovePreviousPage();
			Button btnNext = new Button { Content = ">", MinWidth = 24, Focusable = false };
			btnNext.Click += (sender, e) => MoveNextPage();
			_lblPage = new TextBlock { Margin = new Thickness(6, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center };
			StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
			panel.Children.Add(btnPrevious);
			panel.Children.Add(_lblPage);
			panel.Children.Add(btnNext);
			Content = panel;
			// Runs once before any source is set, so the label starts as "Página 0 de 0" and View
			// as an empty list.
			RefreshView();
		}

		public void MoveNextPage()
		{
			// On the last page, or with no pages, this does nothing; MovePreviousPage likewise
			// stops at page 0.
			if (_currentPage < PageCount() - 1) {
				_currentPage++;
				RefreshView();
			}
		}

		public void MovePreviousPage()
		{
			if (_currentPage > 0) {
				_currentPage--;
				RefreshView();
			}
		}

		private int PageCount()
		{
			// The whole source is enumerated on every call. Ceiling division: 101 items with
			// PageSize 50 give (101 + 49) / 50 = 3 pages, 100 items give 2, and 0 items give 0. A
			// PageSize of 0 or less puts all items on one page.
			int count = ItemsSource == null ? 0 : ItemsSource.Cast<object>().Count();
			if (PageSize <= 0) {
				return count > 0 ? 1 : 0;
			}
			return (count + PageSize - 1) / PageSize;
		}

		private void RefreshView()
		{
			int pageCount = PageCount();
			// Clamp after a shrink: on index 2 of 3 pages, a source that drops to 60 items leaves
			// 2 pages, so the index becomes 1.
			if (_currentPage >= pageCount) {
				_currentPage = Math.Max(pageCount - 1, 0);
			}
			List<object> page = new List<object>();
			if (ItemsSource != null) {
				IEnumerable<object> items = ItemsSource.Cast<object>();
				if (PageSize > 0) {
					items = items.Skip(_currentPage * PageSize).Take(PageSize);
				}
				page.AddRange(items);
			}
			// A new list every time gives View a new reference, so a grid bound to it sees a
			// change even when the slice looks the same.
			SetValue(ViewPropertyKey, page);
			// The label is 1-based and shows 0 of 0 for an empty source.
			_lblPage.Text = string.Format("Página {0} de {1}", pageCount == 0 ? 0 : _currentPage + 1, pageCount);
		}

		private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RefreshView();
		}

		private static void ItemsSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GSBindingNavigator navigator = d as GSBindingNavigator;
			if (navigator != null) {
				// The old collection is unsubscribed so it no longer refreshes this navigator.
				// Only INotifyCollectionChanged sources are followed; for any other source, edits
				// show only when ItemsSource is assigned again.
				INotifyCollectionChanged oldSource = e.OldValue as INotifyCollectionChanged;
				if (oldSource != null) {
					oldSource.CollectionChanged -= navigator.OnSourceCollectionChanged;
				}
				INotifyCollectionChanged newSource = e.NewValue as INotifyCollectionChanged;
				if (newSource != null) {
					newSource.CollectionChanged += navigator.OnSourceCollectionChanged;
				}
				navigator._currentPage = 0;
				navigator.RefreshView();
			}
		}

		private static void PageSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GSBindingNavigator navigator = d as GSBindingNavigator;
			if (navigator != null) {
				navigator._currentPage = 0;
				navigator.RefreshView();
			}
		}
	}
}
