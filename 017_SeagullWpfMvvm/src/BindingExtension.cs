/*
 * Creates an independent copy of a WPF binding so the same settings can be applied again
 * elsewhere. A binding already in use is sealed and cannot be changed, but the copy is a new
 * object that still can be. Clone checks the runtime type against Binding, then MultiBinding, then
 * PriorityBinding. It copies that type's settings onto a new instance and recurses into child
 * bindings, so nested multi and priority bindings are copied to any depth. Reference values are
 * shared, not duplicated: converters, validation rules, sources, paths and filter delegates in the
 * copy are the same instances as in the original.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace Seagull.Wpf.Mvvm
{
    public static class BindingExtension
    {
        /// <summary>
        /// Returns a new object of the same binding kind and leaves the original untouched.
        /// </summary>
        public static BindingBase Clone(this BindingBase bindingBase)
        {
            var binding = bindingBase as Binding;
            if (binding != null)
            {
                // Plain settings are copied by assignment here; the three source settings are left
                // out of the initializer and handled one by one below.
                var newBinding = new Binding
                                     {
                                         AsyncState = binding.AsyncState,
                                         BindingGroupName = binding.BindingGroupName,
                                         BindsDirectlyToSource = binding.BindsDirectlyToSource,
                                         Converter = binding.Converter,
                                         ConverterCulture = binding.ConverterCulture,
                                         ConverterParameter = binding.ConverterParameter,
                                         FallbackValue = binding.FallbackValue,
                                         IsAsync = binding.IsAsync,
                                         Mode = binding.Mode,
                                         NotifyOnSourceUpdated = binding.NotifyOnSourceUpdated,
                                         NotifyOnTargetUpdated = binding.NotifyOnTargetUpdated,
                                         NotifyOnValidationError = binding.NotifyOnValidationError,
                                         Path = binding.Path,
                                         StringFormat = binding.StringFormat,
                                         TargetNullValue = binding.TargetNullValue,
                                         UpdateSourceExceptionFilter = binding.UpdateSourceExceptionFilter,
                                         UpdateSourceTrigger = binding.UpdateSourceTrigger,
                                         ValidatesOnDataErrors = binding.ValidatesOnDataErrors,
                                         ValidatesOnExceptions = binding.ValidatesOnExceptions,
                                         XPath = binding.XPath
                                     };

                // Source, ElementName and RelativeSource are each assigned only when the original has one.
                if (binding.Source != null)
                {
                    newBinding.Source = binding.Source;
                }

                // WPF lets a Binding use only one of Source, ElementName and RelativeSource.
                // Guarding each assignment means the copy receives just the one the original uses;
                // for example, a binding with ElementName "Box" gets only ElementName set.
                if (binding.ElementName != null)
                {
                    newBinding.ElementName = binding.ElementName;
                }

                if (binding.RelativeSource != null)
                {
                    newBinding.RelativeSource = binding.RelativeSource;
                }

                // ValidationRules is a get-only collection, so the rules are added one by one; the
                // rule objects are the same instances as in the original.
                foreach (var validationRule in binding.ValidationRules)
                {
                    newBinding.ValidationRules.Add(validationRule);
                }

                return newBinding;
            }
            else
            {
                var multibinding = bindingBase as MultiBinding;
                if (multibinding != null)
                {
                    // MultiBinding has no Path, Source or XPath of its own; its data comes from
                    // the child bindings copied below.
                    var newMultibinding = new MultiBinding
                                              {
                                                  BindingGroupName = multibinding.BindingGroupName,
                                                  Converter = multibinding.Converter,
                                                  ConverterCulture = multibinding.ConverterCulture,
                                                  ConverterParameter = multibinding.ConverterParameter,
                                                  FallbackValue = multibinding.FallbackValue,
                                                  Mode = multibinding.Mode,
                                                  NotifyOnSourceUpdated = multibinding.NotifyOnSourceUpdated,
                                                  NotifyOnTargetUpdated = multibinding.NotifyOnTargetUpdated,
                                                  NotifyOnValidationError = multibinding.NotifyOnValidationError,
                                                  StringFormat = multibinding.StringFormat,
                                                  TargetNullValue = multibinding.TargetNullValue,
                                                  UpdateSourceExceptionFilter = multibinding.UpdateSourceExceptionFilter,
                                                  UpdateSourceTrigger = multibinding.UpdateSourceTrigger,
                                                  ValidatesOnDataErrors = multibinding.ValidatesOnDataErrors,
                                                  ValidatesOnExceptions = multibinding.ValidatesOnExceptions
                                              };

                    foreach (var validationRule in multibinding.ValidationRules)
                    {
                        newMultibinding.ValidationRules.Add(validationRule);
                    }

                    // Each child goes through Clone again, so a child of an unsupported type makes
                    // the whole call throw NotSupportedException.
                    foreach (var childBinding in multibinding.Bindings)
                    {
                        newMultibinding.Bindings.Add(childBinding.Clone());
                    }

                    return newMultibinding;
                }
                else
                {
                    var priorityBinding = bindingBase as PriorityBinding;

                    if (priorityBinding != null)
                    {
                        // Only these four settings are copied for a PriorityBinding. The children
                        // are added in enumeration order, so their priority order is kept.
                        var newPriorityBinding = new PriorityBinding
                                                     {
                                                         BindingGroupName = priorityBinding.BindingGroupName,
                                                         FallbackValue = priorityBinding.FallbackValue,
                                                         StringFormat = priorityBinding.StringFormat,
                                                         TargetNullValue = priorityBinding.TargetNullValue
                                                     };
                        foreach (var childBinding in priorityBinding.Bindings)
                        {
                            newPriorityBinding.Bindings.Add(childBinding.Clone());
                        }

                        return newPriorityBinding;
                    }
                    else
                    {
                        // Reached for a null receiver, since none of the three casts match, and
                        // for any other BindingBase subclass.
                        throw new System.NotSupportedException("Failed to clone binding");
                    }
                }
            }
        }
    }
}
