/*
 * Registers Caliburn.Micro conventions for DevExpress and Seagull controls and changes how views
 * are located for view models. Each public method makes one global registration on
 * ConventionManager, BindingScope or ViewLocator. A registration affects views bound after it
 * runs. The child resolvers let Caliburn's search for named elements step into a control's Content
 * and, for layout items, its Label. The view-locator change retries lookup along a view model's
 * base types when no view is found for the type itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;

namespace Seagull.Wpf.Mvvm.CaliburnUtilities
{
    public static class Conventions
    {
        [System.ComponentModel.Localizable(false)]
        public static void DevExpressEditControls()
        {
            // Binds a named BaseEdit to the view model member of the same name through EditValue.
            // EditValue also serves as the action parameter value, and EditValueChanged is the
            // default event that triggers an action.
            ConventionManager.AddElementConvention<BaseEdit>(BaseEdit.EditValueProperty,
                                                             "EditValue",
                                                             "EditValueChanged");
        }

        public static void ModalContentPresenter()
        {
            // The filter is an exact type match, so subclasses of ContentPresenter are not
            // covered. The resolver returns the presented content only when it is a
            // DependencyObject, and an empty list otherwise.
            BindingScope.AddChildResolver(p => p == typeof (ContentPresenter),
                                          c =>
                                              {
                                                  var list = new List<DependencyObject>();

                                                  var p = c as ContentPresenter;
                                                  if (p != null)
                                                  {
                                                      var d = p.Content as DependencyObject;
                                                      if (d != null)
                                                      {
                                                          list.Add(d);
                                                      }
                                                  }

                                                  return list;
                                              });
        }

        public static void DevExpressLayoutControls()
        {
            // For a DevExpress LayoutItem, the resolver returns the Content and then the Label
            // when the label is itself a DependencyObject. A plain string label is skipped.
            BindingScope.AddChildResolver(p => p == typeof (LayoutItem),
                                          c =>
                                              {
                                                  var list = new List<DependencyObject>();

                                                  var p = c as LayoutItem;
                                                  if (p != null)
                                                  {
                                                      var d = p.Content;
                                                      if (d != null)
                                                      {
                                                          list.Add(d);
                                                      }

                                                      var dd = p.Label as DependencyObject;
                                                      if (dd != null)
                                                      {
                                                          list.Add(dd);
                                                      }
                                                  }

                                                  return list;
                                              });
        }

        public static void SeagullLayoutControls()
        {
            // The same resolver shape, registered separately for the Seagull LayoutItem type. The
            // exact type match means the DevExpress registration above does not cover it.
            BindingScope.AddChildResolver(p => p == typeof (Wpf.DevExpress.LayoutItem),
                                          c =>
                                              {
                                                  var list = new List<DependencyObject>();

                                                  var p = c as Wpf.DevExpress.LayoutItem;
                                                  if (p != null)
                                                  {
                                                      var d = p.Content;
                                                      if (d != null)
                                                      {
                                                          list.Add(d);
                                                      }

                                                      var dd = p.Label as DependencyObject;
                                                      if (dd != null)
                                                      {
                                                          list.Add(dd);
                                                      }
                                                  }

                                                  return list;
                                              });
        }

        public static void SearchViewModelBaseTypeForView()
        {
            // Captures the delegate in place at call time, so earlier replacements are kept and
            // called by the wrapper; calling this method twice wraps the locator twice.
            var currentLocator = ViewLocator.LocateTypeForModelType;

            ViewLocator.LocateTypeForModelType = (modelType,
                                                  displayLocation,
                                                  context) =>
                {
                    Type foundType = currentLocator(modelType,
                                                    displayLocation,
                                                    context);

                    // Walks up the inheritance chain until a view is found or object has been
                    // tried. For example, for CustomerViewModel : ViewModelBase : Screen with no
                    // view for CustomerViewModel, currentLocator is next called for ViewModelBase
                    // and then for Screen.
                    while (foundType == null && modelType != typeof (object))
                    {
                        modelType = modelType.BaseType;
                        foundType = currentLocator(modelType,
                                                   displayLocation,
                                                   context);
                    }

                    // Null when no type up to and including object yields a view.
                    return foundType;
                };
        }
    }
}
