/*
 * Checks three helpers: validation of a screen, reporting a property set, and repeating work on a
 * timer. AccountDialog keeps its rule in a private ValidateUserName method. The first test expects
 * ScreenWithValidation to apply that rule and report its message through IDataErrorInfo and
 * HasErrors. The other tests drive PropertyNotifierBase.SetProperty and RecurringAction directly.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using Seagull.Wpf.Mvvm;
using Xunit;

namespace Seagull.Wpf.Mvvm.Tests
{
    /// <summary>
    /// A dialog as the cloud storage and system database pages write them: private
    /// Validate&lt;Property&gt; methods, and a property whose change is raised by hand.
    /// </summary>
    public class AccountDialog : ScreenWithValidation<AccountDialog>
    {
        /// <summary>
        /// Starts empty, so a newly made dialog is already invalid, which the first assertion
        /// relies on.
        /// </summary>
        private string _userName = "";

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; NotifyOfPropertyChange(() => UserName); }
        }

        public bool CanAccept { get; private set; }

        /// <summary>
        /// It is never called here directly. Besides returning the result, it sets CanAccept, which
        /// keeps the acceptance flag in step with validation.
        /// </summary>
        private ValidationResult ValidateUserName()
        {
            CanAccept = !string.IsNullOrWhiteSpace(UserName);
            return CanAccept ? ValidationResult.Success : new ValidationResult("A user name is required.");
        }
    }

    public class ValidationAndNotificationTests
    {
        [Fact]
        public void PropertiesAreValidatedByTheirValidateMethods()
        {
            var dialog = new AccountDialog();
            var raised = new List<string>();
            dialog.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            Assert.True(dialog.HasErrors);
            Assert.Equal("A user name is required.", ((IDataErrorInfo)dialog)["UserName"]);
            // A property with no Validate method yields null rather than a message.
            Assert.Null(((IDataErrorInfo)dialog)["Unvalidated"]);

            dialog.UserName = "bob";
            Assert.True(dialog.CanAccept);
            Assert.False(dialog.HasErrors);
            // With no errors, Error is an empty string, not null.
            Assert.Equal("", dialog.Error);
            Assert.Contains("HasErrors", raised);
        }

        [Fact]
        public void SetPropertyReportsAndAnnouncesAChange()
        {
            var notifier = new PropertyNotifierBase();
            var raised = new List<string>();
            notifier.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            string field = null;

            // SetProperty returns true only when it stores a new value, and raises the name only
            // then; the second, equal set raises nothing.
            Assert.True(notifier.SetProperty(ref field, "x", () => Text));
            Assert.False(notifier.SetProperty(ref field, "x", () => Text));
            Assert.Equal("x", field);
            Assert.Equal(new[] { "Text" }, raised);

            // A null field counts as changed even when null is set again.
            field = null;
            Assert.True(notifier.SetProperty(ref field, null, () => Text));
        }

        [Fact]
        public void RecurringActionRepeatsUntilCancelled()
        {
            var runs = 0;
            // Runs is incremented with Interlocked because the action runs on a thread other than
            // the test's.
            var action = new RecurringAction { Interval = 10, Action = () => Interlocked.Increment(ref runs) };

            var task = action.Start();
            // Calling Start while running returns the same task rather than starting a second
            // loop.
            Assert.Same(task, action.Start());
            Assert.True(action.IsStarted);
            // Waits up to five seconds for at least three runs, which shows the action repeats.
            Assert.True(SpinWait.SpinUntil(() => runs >= 3, 5000));

            action.Cancel();
            Assert.False(action.IsStarted);
            // After Cancel the task is expected to finish. The pause then gives a stray run time
            // to appear, and the count must not move.
            Assert.True(task.Wait(5000));
            var runsAfterCancel = runs;
            Thread.Sleep(50);
            Assert.Equal(runsAfterCancel, runs);
        }

        /// <summary>
        /// Text exists only to be named by the SetProperty expressions.
        /// </summary>
        private string Text { get; set; }
    }
}
