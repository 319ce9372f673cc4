/*
 * Expands or collapses every Expander inside the lvSecurityLevels list, in answer to the view
 * model's ExpandAllEvent and CollapseAllEvent and once when the control loads. DataContext changes
 * move these subscriptions from the old GUserViewModel to the new one, and FindVisualChildren
 * walks the visual tree to find the Expanders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Uil.Usal.ViewModel;

namespace TelneVan.Aos.Uil.Usal.Views
{
   public partial class GSGUserView : UserControl
   {
      /// <summary>
      /// Expansion state applied to every Expander on Loaded; set to false whenever a
      /// GUserViewModel becomes the DataContext.
      /// </summary>
      private bool _InitializaAllExpanded;

      public GSGUserView()
      {
         InitializeComponent();
         DataContextChanged += GSGUserView_DataContextChanged;
         Loaded += GSGUserView_Loaded;
      }

      /// <summary>
      /// Runs after the visual tree is built, so the search finds the Expanders the list has
      /// created by then.
      /// </summary>
      void GSGUserView_Loaded( object sender, RoutedEventArgs e )
      {
         if( _InitializaAllExpanded )
         {
            FindVisualChildren<Expander>( lvSecurityLevels ).ToList()
               .ForEach( i => i.IsExpanded = true );
         }
         else
         {
            FindVisualChildren<Expander>( lvSecurityLevels ).ToList()
               .ForEach( i => i.IsExpanded = false );
         }
      }

      void GSGUserView_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
      {
         try
         {
            // Detaching from the previous view model stops its expand and collapse events from
            // still driving this view after the DataContext is replaced.
            GUserViewModel vOldViewModel = e.OldValue as GUserViewModel;
            if( vOldViewModel != null )
            {
               vOldViewModel.CollapseAllEvent -= vViewModel_CollapseAllEvent;
               vOldViewModel.ExpandAllEvent -= vViewModel_ExpandAllEvent;
            }
            GUserViewModel vViewModel = DataContext as GUserViewModel;
            if( vViewModel != null )
            {
               vViewModel.CollapseAllEvent += vViewModel_CollapseAllEvent;
               vViewModel.ExpandAllEvent += vViewModel_ExpandAllEvent;
               _InitializaAllExpanded = false;
            }
         }
         catch( AccessViolationException )
         {
            // Access violations are passed on unchanged; any other exception is shown through
            // LibMessages and does not escape the handler.
            throw;
         }
         catch( Exception ex )
         {
            TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError( ex );
         }
      }

      private void vViewModel_ExpandAllEvent( object sender, EventArgs e )
      {
         FindVisualChildren<Expander>( lvSecurityLevels ).ToList()
            .ForEach( i => i.IsExpanded = true );
      }

      private void vViewModel_CollapseAllEvent( object sender, EventArgs e )
      {
         FindVisualChildren<Expander>( lvSecurityLevels ).ToList()
            .ForEach( i => i.IsExpanded = false );
      }

      /// <summary>
      /// Lazy depth-first search. Each child is yielded when it is a T and is then searched
      /// further, so nested matches also appear after their parent: Expander A holding Expander B
      /// yields A, then B. A null start object yields nothing.
      /// </summary>
      public static IEnumerable<T> FindVisualChildren<T>( DependencyObject valDepObj )
         where T : DependencyObject
      {
         if( valDepObj != null )
         {
            for( int i = 0; i < VisualTreeHelper.GetChildrenCount( valDepObj ); i++ )
            {
               DependencyObject vChild = VisualTreeHelper.GetChild( valDepObj, i );
               if( vChild != null && vChild is T )
               {
                  yield return ( ( T ) ( vChild ) );
               }

               foreach( T childOfChild in FindVisualChildren<T>( vChild ) )
               {
                  yield return childOfChild;
               }
            }
         }
      }

   }
}
