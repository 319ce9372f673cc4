/*
 * Turns the control's two modes into a LibSearchCriteria and hands it to the host. Quick mode
 * parses the text box into one sub-criteria per searchable column, while advanced mode builds
 * And-joined expressions from per-column FilterItem values. ColumnsMap has to be set before the
 * advanced path, the mode switch and the value checks have any filters to work with. ExecuteSearch
 * and "Update" notifications choose the path the same way, with any advanced value taking
 * precedence over quick text, but only ExecuteSearch then runs SearchCommand. Entering advanced
 * mode copies the quick text or the default criteria into the filters, and leaving it clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.WpfControls;

namespace TelneVan.Aos.UI.WpfControls {
   public partial class GSSchFilter : UserControl {
      
      /// <summary>
      /// Source of both the filter rows and the quick-search columns; only entries with IsForSearch
      /// are used. Replacing the collection rebuilds the filter rows, but adds or removes inside
      /// the same collection don't, since only the property change is handled.
      /// </summary>
      public ObservableCollection<LibGridColumModel> ColumnsMap {
         get { return (ObservableCollection<LibGridColumModel>)GetValue( ColumnsMapProperty ); }
         set { SetValue( ColumnsMapProperty, value ); }
      }

      public static readonly DependencyProperty ColumnsMapProperty = DependencyProperty.Register( "ColumnsMap", typeof( ObservableCollection<LibGridColumModel> ), typeof( GSSchFilter ), new UIPropertyMetadata( new PropertyChangedCallback( ColumnsMapPropertyChangedCallback ) ) );

      /// <summary>
      /// Output of every search: ExecuteSearch and Update notifications replace it with a new
      /// instance. When it is set while SetAdvancedValuesOnSearchCriteriaChanged is on, its values
      /// are copied into the advanced filters.
      /// </summary>
      public LibSearchCriteria SearchCriteria {
         get { return (LibSearchCriteria)GetValue( SearchCriteriaProperty ); }
         set { SetValue( SearchCriteriaProperty, value ); }
      }

      public static readonly DependencyProperty SearchCriteriaProperty = DependencyProperty.Register( "SearchCriteria", typeof( LibSearchCriteria ), typeof( GSSchFilter ), new PropertyMetadata( new PropertyChangedCallback( SearchCriteriaPropertyChangedCallback ) ) );

      /// <summary>
      /// Host command run after SearchCriteria is rebuilt, with a null parameter and only when
      /// CanExecute(null) returns true.
      /// </summary>
      public ICommand SearchCommand {
         get { return (ICommand)GetValue( SearchCommandProperty ); }
         set { SetValue( SearchCommandProperty, value ); }
      }

      public static readonly DependencyProperty SearchCommandProperty = DependencyProperty.Register( "SearchCommand", typeof( ICommand ), typeof( GSSchFilter ) );

      /// <summary>
      /// Set by the constructor, so a host can start a search through the text box's Search routed
      /// event.
      /// </summary>
      public ICommand RaiseSearchCommand {
         get { return (ICommand)GetValue( RaiseSearchCommandProperty ); }
         set { SetValue( RaiseSearchCommandProperty, value ); }
      }

      public static readonly DependencyProperty RaiseSearchCommandProperty = DependencyProperty.Register( "RaiseSearchCommand", typeof( ICommand ), typeof( GSSchFilter ) );

      public bool IsInAdvancedMode {
         get { return (bool)GetValue( IsInAdvancedModeProperty ); }
         set { SetValue( IsInAdvancedModeProperty, value ); }
      }

      public static readonly DependencyProperty IsInAdvancedModeProperty = DependencyProperty.Register( "IsInAdvancedMode", typeof( bool ), typeof( GSSchFilter ), new UIPropertyMetadata( false, new PropertyChangedCallback( IsInAdvancedModePropertyChangedCallback ) ) );

      public string OrderByMember {
         get { return (string)GetValue( OrderByMemberProperty ); }
         set { SetValue( OrderByMemberProperty, value ); }
      }

      public static readonly DependencyProperty OrderByMemberProperty = DependencyProperty.Register( "OrderByMember", typeof( string ), typeof( GSSchFilter ) );

      /// <summary>
      /// Defaults to "ASC" and is rewritten to "ASC" or "DESC" whenever IsSortDescending changes;
      /// setting it directly does not change IsSortDescending.
      /// </summary>
      public static readonly DependencyProperty OrderByDirectionProperty = DependencyProperty.Register( "OrderByDirection", typeof( string ), typeof( GSSchFilter ), new UIPropertyMetadata( "ASC" ) );

      /// <summary>
      /// A plain CLR property, so it can't be a binding target. ExecuteSearch and OnNotification
      /// turn it off while assigning quick-search criteria, so those aren't copied back into the
      /// filters.
      /// </summary>
      public bool SetAdvancedValuesOnSearchCriteriaChanged {
         get;
         set;
      }

      public bool IsSortDescending {
         get { return (bool)GetValue( IsSortDescendingProperty );}
         set { SetValue( IsSortDescendingProperty, value ); }
      }

      public static readonly DependencyProperty IsSortDescendingProperty = DependencyProperty.Register( "IsSortDescending", typeof( bool ), typeof( GSSchFilter ), new UIPropertyMetadata( false, new PropertyChangedCallback( IsSortDescendingPropertyChangedCallback ) ) );

      public string OrderByDirection {
         get { return (string)GetValue( OrderByDirectionProperty ); }
         set { SetValue( OrderByDirectionProperty, value ); }
      }

      /// <summary>
      /// Used only when it holds at least one element: as the fallback when quick text yields no
      /// expressions, and to fill the filters on entering advanced mode with an empty text box.
      /// </summary>
      public LibSearchCriteria DefaultSearchCriteria {
         get { return (LibSearchCriteria)GetValue( DefaultSearchCriteriaProperty ); }
         set { SetValue( DefaultSearchCriteriaProperty, value ); }

      }
      public static readonly DependencyProperty DefaultSearchCriteriaProperty = DependencyProperty.Register("DefaultSearchCriteria", typeof(LibSearchCriteria), typeof(GSSchFilter), new UIPropertyMetadata());

      /// <summary>
      /// One FilterItem per searchable column, rebuilt on each non-null ColumnsMap; null until the
      /// first one arrives.
      /// </summary>
      ObservableCollection<FilterItem> _Collection;

      public GSSchFilter() {
         InitializeComponent();
         RaiseSearchCommand = new RelayCommand( ExecuteRaiseSearchCommand );
         // This control is the recipient; OnNotification acts only on messages whose Notification
         // is "Update".
         LibMessages.Notification.Register<LibSearchCriteria>( this, OnNotification );
      }

      /// <summary>
      /// The static callbacks below only cast the sender and the values and forward them to
      /// instance handlers; a sender that isn't a GSSchFilter is ignored.
      /// </summary>
      private static void ColumnsMapPropertyChangedCallback( DependencyObject o, DependencyPropertyChangedEventArgs e ) {
         GSSchFilter quickControl = o as GSSchFilter;
         if( quickControl != null ) {
            ObservableCollection<LibGridColumModel> oldValue = ( e.OldValue == null ) ? null : (ObservableCollection<LibGridColumModel>)e.OldValue;
            ObservableCollection<LibGridColumModel> newValue = ( e.NewValue == null ) ? null : (ObservableCollection<LibGridColumModel>)e.NewValue;
            quickControl.OnColumnsMapPropertyChanged( newValue, oldValue );
         }
      }

      private static void SearchCriteriaPropertyChangedCallback( DependencyObject o, DependencyPropertyChangedEventArgs e ) {
         GSSchFilter quickControl = o as GSSchFilter;
         if( quickControl != null ) {
            LibSearchCriteria oldValue = ( e.OldValue == null ) ? null : (LibSearchCriteria)e.OldValue;
            LibSearchCriteria newValue = ( e.NewValue == null ) ? null : (LibSearchCriteria)e.NewValue;
            quickControl.OnSearchCriteriaPropertyChanged( newValue, oldValue );
         }
      }

      private static void IsSortDescendingPropertyChangedCallback( DependencyObject o, DependencyPropertyChangedEventArgs e ) {
         GSSchFilter quickControl = o as GSSchFilter;
         if( quickControl != null ) {
            Boolean oldValue = ( e.OldValue != null ) && (bool)e.OldValue;
            Boolean newValue = ( e.NewValue != null ) && (bool)e.NewValue;
            quickControl.OnIsSortDescendingPropertyChanged( newValue, oldValue );
         }
      }

      private static void IsInAdvancedModePropertyChangedCallback( DependencyObject o, DependencyPropertyChangedEventArgs e ) {
         GSSchFilter ctl = o as GSSchFilter;
         if( ctl != null ) {
            Boolean oldValue = ( e.OldValue != null ) && (bool)e.OldValue;
            Boolean newValue = ( e.NewValue != null ) && (bool)e.NewValue;
            ctl.OnIsInAdvancedModePropertyChanged( newValue, oldValue );
         }
      }

      private void OnColumnsMapPropertyChanged( ObservableCollection<LibGridColumModel> newValue, ObservableCollection<LibGridColumModel> oldValue ) {
         // A null collection leaves the previous filter rows and ItemsSource in place.
         if( newValue != null ) {
            _Collection = new ObservableCollection<FilterItem>();
            foreach( LibGridColumModel column in newValue ) {
               if( column.IsForSearch ) {
                  _Collection.Add( new FilterItem( column ) );
               }
            }
            itemControl.ItemsSource = _Collection;
         }
      }

      private void OnSearchCriteriaPropertyChanged( LibSearchCriteria newCriteria, LibSearchCriteria oldCriteria ) {
         // SetAdvancedValues runs only while the flag is on, and advanced mode opens only if at
         // least one filter received a value.
         if( SetAdvancedValuesOnSearchCriteriaChanged && SetAdvancedValues( newCriteria ) ) {
            SetAdvanceMode( true );
         }
      }

      private void OnIsSortDescendingPropertyChanged( bool newValue, bool oldValue ) {
         // true gives "DESC" and false gives "ASC".
         if ( newValue ) {
            OrderByDirection = "DESC";
         } else {
            OrderByDirection = "ASC";
         }
      }

      private void OnIsInAdvancedModePropertyChanged( bool newValue, bool oldValue ) {
         // This runs inside the IsInAdvancedMode setter, which SetAdvanceMode calls before it
         // empties txtSearch, so the quick text can still be read here.
         if( newValue ) {
            if( txtSearch.HasText ) {
               SetAdvancedValuesFromFullText();
            } else if( DefaultSearchCriteria != null && DefaultSearchCriteria.Count > 0 ) {
               SetAdvancedValues( DefaultSearchCriteria );
            }
         } else {
            // Clearing every filter makes EnyItemHasValue false, so the next search uses the quick
            // text again.
            foreach( FilterItem item in _Collection ) {
               item.Clear();
            }
         }
      }

      /// <summary>
      /// Copies the values found in the criteria into the filters whose DisplayMemberPath matches,
      /// and reports whether any filter got one.
      /// </summary>
      private bool SetAdvancedValues( LibSearchCriteria valCriteria ) {
         bool anyValues = false;
         // Null or invalid criteria, or a missing filter list, leave the filters untouched and
         // return false.
         if( valCriteria != null && _Collection != null && valCriteria.IsValid ) {
            string value;
            foreach( FilterItem item in _Collection ) {
               value = GetValueForProperty( valCriteria, item.DisplayMemberPath );
               // A blank match leaves that filter's current value as it was.
               if ( !string.IsNullOrWhiteSpace( value ) ) {
                  if( item.Type == eGridColumType.Enum ) {
                     // Enum filters hold descriptions, so the stored value is turned into its
                     // description first.
                     item.Filter = item.GetEnumDescription( value );
                  } else {
                     // Collapses a doubled asterisk to one; for example, "ab**" becomes "ab*".
                     item.Filter = value.Replace( "**", "*" );
                  }
                  anyValues = true;
               }
            }
         }
         return anyValues;
      }

      private void SetAdvancedValuesFromFullText() {
         // Enum and checkbox filters are skipped. Every other filter gets the whole quick text,
         // operator signs included, with "**" collapsed to "*".
         foreach( FilterItem item in _Collection ) {
            if( txtSearch.HasText && 
            item.Type != eGridColumType.Enum && 
            item.Type != eGridColumType.CheckBox ) {
               item.Filter = txtSearch.Text.Replace( "**", "*");
            }
         }
      }

      /// <summary>
      /// Walks the criteria elements, recursing into nested criteria, and takes the right operand
      /// of each valid expression whose left operand's text equals the given path; the pieces are
      /// joined with a StringBuilder.
      /// </summary>
      private static string GetValueForProperty( LibSearchCriteria valSearchCriteria, string valDisplayMemberPath ) {
         StringBuilder sb = new StringBuilder();
         string value = string.Empty;
         foreach ( object exp in valSearchCriteria ) {
            value = string.Empty;
            LibSearchCriteria senCriteria = exp as LibSearchCriteria;
            LibBinaryOperatorExpression opExp = exp as LibBinaryOperatorExpression;
            
            if( senCriteria != null ) {
               value = GetValueForProperty( senCriteria, valDisplayMemberPath );
            }

            if( opExp != null && opExp.IsValid ) {
               string property = opExp.LeftOperand.ToString();
               if( property == valDisplayMemberPath ) {
                  value = opExp.RightOperand.ToString();
               }
            }
            sb.Append( value );
         }
         return sb.ToString();
      }

      private void ExecuteRaiseSearchCommand() {
         // Raises the text box's Search routed event, so the search goes through whatever handles
         // that event.
         txtSearch.RaiseEvent( new RoutedEventArgs( GSSearchTextBox.SearchEvent ) );
      }

      private void GSSearchTextBox_Search( object sender, RoutedEventArgs e ) {
         ExecuteSearch();
      }

      private void OnAdvanceSearchButtonClick( object sender, RoutedEventArgs e ) {
         // Toggles the mode; the value copying and clearing happen in the IsInAdvancedMode
         // callback.
         SetAdvanceMode( !IsInAdvancedMode );
      }

      public void ExecuteSearch() {
         // Any advanced filter value wins: the quick text is used only when no filter has a value.
         bool advancedSearch = EnyItemHasValue();
         if( !advancedSearch && txtSearch.HasText ) {
            // With the flag off, the SearchCriteria callback doesn't copy the quick-search
            // criteria into the filters or open advanced mode; the saved value is restored right
            // after.
            bool setAdvanced = SetAdvancedValuesOnSearchCriteriaChanged;
            SetAdvancedValuesOnSearchCriteriaChanged = false;
            SearchCriteria = CreateFullTextSearchCriteria();
            SetAdvancedValuesOnSearchCriteriaChanged = setAdvanced;
         } else {
            // Also reached when there is neither a filter value nor quick text, which gives an
            // empty criteria; only the quick path falls back to DefaultSearchCriteria.
            SearchCriteria = CreateFilterItemsSearchCriteria();
         }
         if( SearchCommand != null && SearchCommand.CanExecute( null ) ) {
            SearchCommand.Execute( null );
         }
      }

      private LibSearchCriteria CreateFullTextSearchCriteria() {
         LibSearchCriteria schAllProperties = new LibSearchCriteria();
         string searchValue = txtSearch.Text;
         if( !string.IsNullOrWhiteSpace( searchValue ) ) {
            // Takes a recognised operator out of the text. For example, "ab*" gives Like with the
            // text unchanged, and plain "ab" gives EqualThan.
            eBooleanOperatorType _boolOperator = TryGetOperator( searchValue, out searchValue );
            eBooleanOperatorType valueOperator = _boolOperator;
            valueOperator = _boolOperator;
            // Each searchable column gets its own sub-criteria, added with None. AssertValue
            // converts the text for that column's type, and the sub-criteria is kept only if
            // IsValid holds.
            foreach( var item in ColumnsMap ) {
               if( item.IsForSearch ) {
                  object val = AssertValue( searchValue, item.Type, item.PropertyType );
                  LibSearchCriteria p = new LibSearchCriteria();
                  p.Add( new LibBinaryOperatorExpression( item.DbMemberPath, valueOperator, val, eLogicOperatorType.And ) );
                  if( p.IsValid ) {
                     schAllProperties.Add( p, eLogicOperatorType.None );
                  }
               }
            }
         }
         // With no usable column, the DefaultSearchCriteria instance itself is returned, not a new
         // one.
         if( schAllProperties.Count == 0 && DefaultSearchCriteria != null && DefaultSearchCriteria.Count > 0 ) {
            schAllProperties = DefaultSearchCriteria;
         }
         return schAllProperties;
      }

      private LibSearchCriteria CreateFilterItemsSearchCriteria() {
         LibSearchCriteria items = new LibSearchCriteria();
         if( _Collection == null ) {
            return items;
         }
         foreach( FilterItem item in _Collection ) {
            if( item.Type == eGridColumType.DateTime ) {
               DateTime[] dates = GetDates( item.SelectedDateRange, item.SelectedDate, item.SelectedDateEnd );
               if( dates.Length > 0 ) {
                  eBooleanOperatorType op = eBooleanOperatorType.GreaterOrEqualThan;
                  // Today and ExactDate match one date with EqualThan; every range uses its first
                  // date as an inclusive lower bound.
                  if( item.SelectedDateRange == eDateRages.Today || item.SelectedDateRange == eDateRages.ExactDate ) {
                     op = eBooleanOperatorType.EqualThan;
                  }
                  items.Add( new LibBinaryOperatorExpression( item.DbMemberPath, op, dates[0], eLogicOperatorType.And ) );
               }
               if( dates.Length > 1 ) {
                  // LessThan the day after the end date keeps the whole end day. For an end day D
                  // the bound is D+1 at the same time of day; for ranges ending now, the bound
                  // lies one day ahead of now.
                  items.Add( new LibBinaryOperatorExpression( item.DbMemberPath, eBooleanOperatorType.LessThan, dates[1].AddDays( 1 ), eLogicOperatorType.And ) );
               }
            } else if( item.Type == eGridColumType.TimeSpan ) {
               if( !string.IsNullOrWhiteSpace( item.Filter ) ) {
                  // TimeSpan.Parse throws a FormatException for text it can't read, such as "abc",
                  // and nothing in this method catches it.
                  TimeSpan timeSpan = TimeSpan.Parse( item.Filter );
                  items.Add( new LibBinaryOperatorExpression( item.DbMemberPath, eBooleanOperatorType.EqualThan, timeSpan, eLogicOperatorType.And ) );
               }
            } else if( !( string.IsNullOrWhiteSpace( item.Filter ) || "Todos".Equals( item.Filter ) ) ) {
               LibSearchCriteria itemSearch = new LibSearchCriteria();
               if( item.Type == eGridColumType.Enum ) {
                  // A non-negative result is the member's number. With ConvertEnumToDbValue it is
                  // turned into its DB value, while a negative result leaves the filter text as
                  // the compared value.
                  int result = LibEnumHelper.Parse( item.PropertyType, item.Filter );
                  string valfilterDbVal = item.Filter;
                  if( item.ConvertEnumToDbValue ) {
                     if( result >= 0 ) {
                        valfilterDbVal = LibConvert.EnumToDbValue( result );
                     }
                     itemSearch.Add( new LibBinaryOperatorExpression( item.DbMemberPath, eBooleanOperatorType.EqualThan, valfilterDbVal ) );
                  } else {
                     itemSearch.Add( new LibBinaryOperatorExpression( item.DbMemberPath, eBooleanOperatorType.EqualThan, result ) );
                  }
               }
               else {
                  object actualValue = GetItemValue( item );
                  // Other column types convert the filter text in GetItemValue and let
                  // CreateCriteria build the expression.
                  itemSearch = LibSearchCriteria.CreateCriteria( item.DbMemberPath, actualValue );
               }
               if( itemSearch.IsValid ) {
                  // Each column's criteria is And-joined, so every filled filter must match.
                  items.Add( itemSearch, eLogicOperatorType.And );
               }
            }
         }
         return items;
      }


      /// <summary>
      /// Picks the branch by column type first and then by property type; text that fits no earlier
      /// branch goes through Convert.ChangeType.
      /// </summary>
      private static object GetItemValue( FilterItem vItem ) {
         var value = (object)"";
         if ( vItem.Type == eGridColumType.ComboBox ) {
            // For combo boxes the model's value at DbMemberPath wins; the filter text is used only
            // when that value is null or empty.
            value = FilterItem.GetPropertyValue( vItem.ModelInstance, vItem.DbMemberPath );
            if ( value == null || LibString.IsNullOrEmpty( LibConvert.ToStr( value ), true ) ) {
               value = vItem.Filter;
            }
         } else if( vItem.PropertyType == typeof( bool ) ) {
            // Only "Si" or "S" give the true value; any other text, "No" included, gives the false
            // one.
            value = (LibString.S1IsEqualToS2( vItem.Filter, "Si" ) || LibString.S1IsEqualToS2( vItem.Filter, "S" ) ) ? LibConvert.BoolToSN( true ) : LibConvert.BoolToSN( false );
         } else if( vItem.PropertyType == typeof( decimal ) || vItem.PropertyType == typeof(Double) ) {
            var valDecimal = LibImportData.ToDec( vItem.Filter );
            // A result of zero leaves the empty string in place, so a filter of "0" is passed on
            // as empty text; the int branch below works the same way.
            if( valDecimal != 0 ) {
               value = valDecimal;
            }
         } else if( vItem.PropertyType == typeof( int ) ) {
            int valInt = LibImportData.ToInt( vItem.Filter );
            if( valInt != 0 ) {
               value = valInt;
            }
         } else if ( vItem.PropertyType.IsEnum) {
            value = LibConvert.DbValueToEnum( vItem.Filter );
         } else {
            // Convert.ChangeType throws for text that doesn't convert to the property type, and
            // nothing here catches it.
            value = Convert.ChangeType( vItem.Filter, vItem.PropertyType );
         }
         return value;
      }

      /// <summary>
      /// Text with an asterisk always gives Like and is returned unchanged; otherwise the operator
      /// comes from the enum's descriptions, defaulting to EqualThan.
      /// </summary>
      private eBooleanOperatorType TryGetOperator( string valValue, out string outText ) {
         eBooleanOperatorType result = eBooleanOperatorType.EqualThan;
         outText = valValue;
         if( valValue.Contains( "*" ) ) {
            result = eBooleanOperatorType.Like;
         } else if( !string.IsNullOrWhiteSpace( valValue ) ) {
            // Like's description is removed, so Like is chosen only through an asterisk.
            IList descriptions = LibEnumHelper.GetDescriptions( typeof( eBooleanOperatorType ) );
            descriptions.Remove( eBooleanOperatorType.Like.GetDescription() );
            // The first description in list order that appears anywhere in the text wins, so the
            // list order decides between descriptions that contain one another. Every occurrence
            // is removed, and the result isn't trimmed.
            foreach( string desc in descriptions ) {
               if( valValue.Contains( desc.Trim() ) ) {
                  result = (eBooleanOperatorType)LibEnumHelper.Parse( typeof( eBooleanOperatorType ), desc );
                  outText = valValue.Replace( desc.Trim(), string.Empty );
                  break;
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Returns a start date and, for ranges, an end date. Ranges ending now use fixed day counts,
      /// except LastMonth, which uses a calendar month. Values not listed, such as AllDates, give an
      /// empty array.
      /// </summary>
      private DateTime[] GetDates( eDateRages valDateRages, DateTime? valSelectedDate, DateTime? valSelectedDateEnd ) {
         List<DateTime> dates = new List<DateTime>();
         switch( valDateRages ) {
            case eDateRages.LastYear:
               dates.Add( DateTime.Now.AddDays( -365.0 ) );
               dates.Add( DateTime.Now );
            break;
            case eDateRages.LastSemester:
               // Half of 365 days, so the start also moves back 12 hours.
               dates.Add( DateTime.Now.AddDays( -182.5 ) );
               dates.Add( DateTime.Now );
            break;
            case eDateRages.LastQuarter:
               dates.Add( DateTime.Now.AddDays( -91.0 ) );
               dates.Add( DateTime.Now );
            break;
            case eDateRages.LastMonth:
               dates.Add( DateTime.Now.AddMonths( -1 ) );
               dates.Add( DateTime.Now );
            break;
            case eDateRages.LastFortnight:
               dates.Add( DateTime.Now.AddDays( -15.0 ) );
               dates.Add( DateTime.Now );
            break;
            case eDateRages.LastWeek:
               dates.Add( DateTime.Now.AddDays( -7 ) );
               dates.Add( DateTime.Now );
            break;
            case eDateRages.Today:
               dates.Add( DateTime.Now );
            break;
            case eDateRages.ExactDate:
               if( valSelectedDate.HasValue ) {
                  dates.Add( valSelectedDate.Value );
               }
            break;
            case eDateRages.DatesRage:
               // Either date may be unset; the array then holds only the one that is set.
               if( valSelectedDate.HasValue ) {
                  dates.Add( valSelectedDate.Value );
               }
               if( valSelectedDateEnd.HasValue ) {
                  dates.Add( valSelectedDateEnd.Value );
               }
            break;
         }
         return dates.ToArray();
      }

      /// <summary>
      /// Converts quick-search text to the form each column type is searched by. Returns null for
      /// text that doesn't convert and for column types not listed in the switch.
      /// </summary>
      private object AssertValue( string valValue, eGridColumType valColumnType, Type valPropertyType ) {
         object resValue = null;
         switch( valColumnType ) {
            case eGridColumType.CharacterMask: 
            case eGridColumType.ComboBox:
               try {
                  // Exceptions from Convert.ChangeType are swallowed, so text that can't be
                  // converted leaves the result null.
                  object castValue = Convert.ChangeType( valValue, valPropertyType );
                  if( castValue != null ) {
                     resValue = castValue.ToString();
                  }
               } catch{
                 // Values that cannot be converted are ignored.
               }
               break;
            case eGridColumType.DateTime:
               DateTime result = DateTime.Now;
               if( DateTime.TryParse( valValue, out result ) ) {
                  resValue = LibConvert.ToStr( result );
               }
               break;
            case eGridColumType.Enum:
               int res = LibEnumHelper.Parse( valPropertyType, valValue );
               if( res > -1 ) {
                  resValue = LibConvert.EnumToDbValue( res );
               }
            break;
            case eGridColumType.Int:
               decimal number = 0;
               // The check uses decimal.TryParse, so text such as "2.5" passes for Int columns
               // too.
               if( decimal.TryParse( valValue, out number ) ) {
                  resValue = LibConvert.ToDec( valValue );
               }
            break;
            case eGridColumType.CheckBox:
               bool boolResult = false;
               // Accepts "S"/"N" and "true"/"false" and turns both into the S/N form from
               // BoolToSN.
               if( LibString.S1IsEqualToS2( "S", valValue ) || LibString.S1IsEqualToS2( "N", valValue ) ) {
                  boolResult = LibConvert.SNToBool( valValue );
                  resValue = LibConvert.BoolToSN( boolResult );
               } else if( bool.TryParse( valValue, out boolResult ) ) {
                  resValue = LibConvert.BoolToSN( boolResult );
               }
            break;
         }
         return resValue;
      }

      private bool EnyItemHasValue() {
         bool result = false;
         if( _Collection == null ) {
            return false;
         }
         foreach( FilterItem item in _Collection ) {
            if( ( !string.IsNullOrWhiteSpace( item.Filter ) && !"Todos".Equals( item.Filter ) ) || ( item.Type == eGridColumType.DateTime && item.SelectedDateRange != eDateRages.AllDates ) ) {
               result = true;
               break;
            }
         }
         return result;
      }

      private void SetAdvanceMode( bool valAdvanced ) {
         // Setting the property first runs its callback, which reads txtSearch, before the text
         // box is emptied below. If the mode is unchanged, no callback runs and only the
         // visibility is applied again.
         IsInAdvancedMode = valAdvanced;
         if( valAdvanced ) {
            itemControl.Visibility = System.Windows.Visibility.Visible;
            btnSearch.Visibility = System.Windows.Visibility.Visible;
            txtSearch.Visibility = System.Windows.Visibility.Collapsed;
            spOrderBy.Visibility = System.Windows.Visibility.Visible;
            // By this point the quick text has already been copied into the filters, so it is not
            // shown again on return to quick mode.
            txtSearch.Text = string.Empty;
         } else {
            itemControl.Visibility = System.Windows.Visibility.Collapsed;
            btnSearch.Visibility = System.Windows.Visibility.Collapsed;
            spOrderBy.Visibility = System.Windows.Visibility.Collapsed;
            txtSearch.Visibility = System.Windows.Visibility.Visible;

         }
      }

      private void OnNotification( NotificationMessage<LibSearchCriteria> valMessage ) {
         // Rebuilds SearchCriteria with the same choice as ExecuteSearch but doesn't run
         // SearchCommand; nothing of the message besides its Notification text is read.
         if( LibString.S1IsEqualToS2( valMessage.Notification, "Update" ) ) {
            bool advancedSearch = EnyItemHasValue();

            if( !advancedSearch && txtSearch.HasText ) {
               bool setAdvanced = SetAdvancedValuesOnSearchCriteriaChanged;
               SetAdvancedValuesOnSearchCriteriaChanged = false;
               SearchCriteria = CreateFullTextSearchCriteria();
               SetAdvancedValuesOnSearchCriteriaChanged = setAdvanced;
            } else {
               SearchCriteria = CreateFilterItemsSearchCriteria();
            }
         }
      }
   }
}
