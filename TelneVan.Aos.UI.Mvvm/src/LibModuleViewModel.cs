/*
 * Holds one module's list of lazily created UI components and keeps track of which one is current,
 * so views can bind to it. A selection arrives either as an index, through SelectedIndex followed
 * by UpdateSelectedComponent, or as a component instance, through SelectComponent. Both paths end
 * in CurrentComponentViewModel, whose setter also raises the change for SelectedComponent.
 * LibComponentViewModel wraps a lazy export with metadata. Its Value getter creates and
 * initializes the component on first read and hooks the view's Loaded event, so every later load
 * queues a reinitialize and reload on the dispatcher.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.UI.Mvvm.Command;

namespace TelneVan.Aos.UI.Mvvm
{
    public class LibModuleViewModel : ObservableObject
    {
        #region Constantes

        public const string NamePropertyName = "Name";
        public const string ImagePropertyName = "Image";
        public const string SelectedComponentPropertyName = "SelectedComponent";
        public const string ComponentsPropertyName = "Components";
        public const string SelectedIndexPropertyName = "SelectedIndex";

        #endregion //Constantes

        #region Variables
        private ObservableCollection<LibComponentViewModel> _Components;
        private ILibMefUilComponent _SelectedComponent;
        private int _SelectedIndex;
        private Uri _Image;
        private string _Name;
        #endregion //Variables
        #region Propiedades

        public string Module { get; set; }
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    RaisePropertyChanged(NamePropertyName);
                }
            }
        }
        public Uri Image
        {
            get
            {
                return _Image;
            }
            set
            {
                if (_Image != value)
                {
                    _Image = value;
                    RaisePropertyChanged(ImagePropertyName);
                }
            }
        }
        /// <summary>
        /// There is no setter. The value comes from the current component view model's Value, which
        /// may create the component on first read, and is cached in _SelectedComponent. With no
        /// current view model, the getter returns whatever was cached last, which is null at start.
        /// </summary>
        public ILibMefUilComponent SelectedComponent
        {
            get
            {
                if (_CurrentComponentViewModel != null)
                {
                    _SelectedComponent = _CurrentComponentViewModel.Value;
                }
                return _SelectedComponent;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _SelectedIndex;
            }
            set
            {
                if (_SelectedIndex != value)
                {
                    // Setting the index does not move CurrentComponentViewModel;
                    // UpdateSelectedComponent must be called afterwards. Raising SelectedComponent
                    // here makes bindings re-read it, but its value changes only once that call is
                    // made.
                    _SelectedIndex = value;
                    RaisePropertyChanged(SelectedIndexPropertyName);
                    RaisePropertyChanged(SelectedComponentPropertyName);
                }
            }
        }
        #region CurrentComponentViewModel
        public const string CurrentComponentViewModelPropertyName = "CurrentComponentViewModel";

        private LibComponentViewModel _CurrentComponentViewModel = null;
        /// <summary>
        /// 3.2.2.2
        /// </summary>
        public LibComponentViewModel CurrentComponentViewModel
        {
            get
            {
                return _CurrentComponentViewModel;
            }

            set
            {
                if (_CurrentComponentViewModel != value)
                {
                    _CurrentComponentViewModel = value;
                    RaisePropertyChanged(CurrentComponentViewModelPropertyName);
                    // SelectedComponent is derived from this property, so its bindings are told to
                    // refresh as well.
                    RaisePropertyChanged(SelectedComponentPropertyName);
                }
            }
        }
        #endregion //CurrentComponentViewModel
        public ObservableCollection<LibComponentViewModel> Components
        {
            get
            {
                return _Components;
            }
            set
            {
                if (_Components != value)
                {
                    _Components = value;
                    RaisePropertyChanged(ComponentsPropertyName);
                }
            }
        }

        /// <summary>
        /// Each read builds a new CollectionViewSource over the current Components, grouped by
        /// SubModule. No view state is kept between reads.
        /// </summary>
        public ICollectionView ViewSource
        {
            get
            {
                var viewSource = new CollectionViewSource { Source = Components };
                viewSource.GroupDescriptions.Add(new PropertyGroupDescription("SubModule"));
                return viewSource.View;
            }
        }
        #endregion //Propiedades

        #region Métodos

        public override string ToString()
        {
            return Name;
        }

        public void SelectComponent(ILibMefUilComponent valUilComponent)
        {
            if (Components != null && valUilComponent != null)
            {
                // The match is made by Name on each wrapper's Value. Reading Value creates and
                // initializes every component checked until the first match. If nothing matches,
                // the current component becomes null.
                LibComponentViewModel componentVw = Components.Where(c => c.Value.Name == valUilComponent.Name).FirstOrDefault();
                CurrentComponentViewModel = componentVw;
            }
        }
        public void UpdateSelectedComponent()
        {
            // An index outside the collection leaves the current component unchanged. For example,
            // with 3 components, an index of -1 or 3 does nothing, while 2 selects the last one.
            if (Components != null && SelectedIndex > -1 && SelectedIndex < Components.Count)
            {
                CurrentComponentViewModel = Components[SelectedIndex];

            }
        }
        #endregion //Métodos
    }
    /// <summary>
    /// This is a plain property bag with no change notification. Only Value has behaviour.
    /// </summary>
    public class LibComponentViewModel
    {
        #region Variables
        private ILibMefUilComponent _Value;
        #endregion //Variables
        #region Propiedades
        public string Module { get; set; }
        public string SubModule { get; set; }
        public string Name { get; set; }
        public string PathOfModuleImage { get; set; }
        public ILibMefUilComponent Value
        {
            get
            {
                // On the first read with Component set, the getter takes the lazy value,
                // initializes it, and subscribes to its view's Loaded event. From then on _Value
                // is non-null, so the subscription happens once per wrapper. If Component is null,
                // every read returns null.
                if (_Value == null && Component != null)
                {
                    _Value = Component.Value;
                    _Value.InitializeIfNecessary();
                    if (_Value.View != null)
                    {
                        _Value.View.Loaded += View_Loaded;
                    }
                }
                return _Value;
            }
        }
        public Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata> Component { get; set; }
        #endregion //Propiedades

        #region Métodos
        void View_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (System.Windows.Application.Current != null)
                {
                    // BeginInvoke queues the work, so the reinitialize and reload run after the
                    // Loaded event has finished. Nothing is queued when there is no running
                    // Application. The surrounding catch covers only the scheduling step, not the
                    // queued action.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Value.InitializeIfNecessary();
                        Value.Reload();
                    }));
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion //Métodos
    }
}
