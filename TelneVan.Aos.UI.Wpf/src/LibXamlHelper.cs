using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using TelneVanU = TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Wpf
{
	public static class LibXamlHelper
	{
		public static T FindVisualChild<T>(DependencyObject valParent, string valChildName) where T : DependencyObject
		{
			if (valParent == null)
				return null;

			T childFound = null;
			var childsCount = VisualTreeHelper.GetChildrenCount(valParent);

			for (var index = 0 ; index < childsCount ; ++index)
			{
				var child = VisualTreeHelper.GetChild(valParent, index);
				var objChild = child as T;

				if (objChild == null)
				{
					childFound = FindVisualChild<T>(child, valChildName);

					if (childFound != null)
						break;
				}
				else
				{
					if (!string.IsNullOrEmpty(valChildName))
					{
						var frameworkElement = child as FrameworkElement;

						if ((frameworkElement == null) || (frameworkElement.Name != valChildName))
						{
							childFound = FindVisualChild<T>(child, valChildName);

							if (childFound != null)
								break;

							continue;
						}

						childFound = (T)child;
					}
					else
						childFound = (T)child;

					break;
				}
			}

			return childFound;
		}

		public static IEnumerable<T> FindVisualChildren<T>(DependencyObject valParent) where T : DependencyObject
		{
			if (valParent == null)
				yield break;

			for (var index = 0 ; index < VisualTreeHelper.GetChildrenCount(valParent) ; ++index)
			{
				var child = VisualTreeHelper.GetChild(valParent, index);

				if (child == null)
					continue;

				if (child is T)
					yield return (T)child;

				foreach (var item in FindVisualChildren<T>(child))
					yield return item;
			}
		}

		public static T FindVisualParent<T>(DependencyObject valChild) where T : DependencyObject
		{
			if (valChild == null)
				return null;

			var parentObject = VisualTreeHelper.GetParent(valChild);

			if (parentObject == null)
				return null;

			var objParent = parentObject as T;

			if (objParent != null)
				return objParent;

			return FindVisualParent<T>(parentObject);
		}
	}

#if LIBRM_OF_004
	// Copia de TelneVan.Base.LibRM (001), que es la que se compila.
	public class LibRM
	{
		const int WM_QUERYENDSESSION = 0x11;
		const int ENDSESSION_CLOSEAPP = 0x1;
		static bool mPendingRequest = false;
		public static bool IsRestartMessage(Message msg)
		{
			bool isRestartMessage = false;
			if (msg.Msg == WM_QUERYENDSESSION)
			{
				if ((msg.LParam.ToInt64() & ENDSESSION_CLOSEAPP) == ENDSESSION_CLOSEAPP)
				{
					isRestartMessage = true;
					mPendingRequest = true;
				}
			}
			return isRestartMessage;
		}
		public static bool PendingRequest
		{
			get
			{
				return mPendingRequest;
			}
		}
	}
#endif
}
