using System.Dynamic;

using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Data;
using BarTender.Services.Integrations.Procedures;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
  /// <summary>
  /// Specialized PropertyChangedBase for CaseActionCondition.Operand.
  /// </summary>
  public class CaseActionConditionOperand : PropertyChangedBase
  {
    private string _operandValue;

    /// <summary>
    /// Initializes a new instance of CaseActionConditionOperand.
    /// </summary>
    public CaseActionConditionOperand()
    {
      // The setter rejects null and empty values, so this default gives a new operand a usable
      // value.
      OperandValue = "*";
    }

    /// <summary>
    /// Initializes a new instance of CaseActionConditionOperand.
    /// </summary>
    /// <param name="operandValue">The initial value to use for OperandValue.</param>
    public CaseActionConditionOperand(string operandValue)
    {
      // A null or empty argument is ignored by the setter, which leaves OperandValue null.
      OperandValue = operandValue;
    }

    /// <summary>
    /// Gets or sets the OperandValue of this condition operand.
    /// </summary>
    public string OperandValue
    {
      get { return _operandValue; }
      set
      {
        // Null and empty are silently ignored, so once set the value can never be cleared. An
        // equal value raises no notification.
        if (_operandValue != value && !string.IsNullOrEmpty(value))
        {
          _operandValue = value;
          NotifyOfPropertyChange(() => OperandValue);
        }
      }
    }

    /// <summary>
    /// Provides a string representation of this condition.
    /// </summary>
    public override string ToString()
    {
      return _operandValue;
    }

    /// <summary>
    /// Provides a cloned copy of this object.
    /// </summary>
    public CaseActionConditionOperand Clone()
    {
      // Goes through the constructor, so the same null and empty rules apply to the copy.
      return new CaseActionConditionOperand(_operandValue);
    }
  }
}
