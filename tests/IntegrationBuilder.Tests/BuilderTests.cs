/*
 * Unit tests for the integration builder's view models and helpers, run without opening WPF
 * windows. Most tests replace Caliburn.Micro's static IoC.GetInstance with a lambda or a Ninject
 * kernel, so that view model constructors can find their event aggregator, undo stack or
 * notification service. Because that resolver is global, each test sets its own before building
 * anything. Some tests reach code through reflection or the file system: the shell view model by
 * its full type name, and ShellView.xaml by walking up to the folder that holds All.sln. The rest
 * call static parsers, validators and converters with edge-case inputs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Caliburn.Micro;
using Ninject;
using Ninject.Extensions.Factory;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.Security;
using Seagull.Wpf.Mvvm.Services;
using Xunit;

namespace IntegrationBuilder.Tests
{
    /// <summary>
    /// What of the integration builder runs without WPF: the program's command line, the rules of
    /// the command line print action, the month days of scheduled integrations, the web request
    /// status codes, default names and member names, the recent file list, the sort order rows of
    /// file triggers and the trigger events of streams. Screens are followed through the code only.
    /// </summary>
    public class BuilderTests
    {
        /// <summary>
        /// Stands in for the user: it records each message and returns the default result it was
        /// given, so code that asks a question gets its own default answer without a dialog.
        /// </summary>
        private class Notifications : INotification
        {
            public readonly List<string> Messages = new List<string>();

            public NotificationResult Notify(string notificationMessage, string title = null, NotificationResultOption option = NotificationResultOption.Ok,
                                             NotificationImage resultImage = NotificationImage.None, NotificationResult defaultResult = NotificationResult.None)
            {
                Messages.Add(notificationMessage);
                return defaultResult;
            }
        }

        [Fact]
        public void DeployOnScheduleOpensTheConsoleOnlyForUsersAllowedToAdministerIntegrations()
        {
            // The shell opens the administration console only when the deploy page agrees.
            string securityFile = SecurityManager.LocalSecurityFile;
            // The security file is machine-wide state; it is saved here and rewritten in the
            // finally block, or left deleted if it did not exist.
            string saved = File.Exists(securityFile) ? File.ReadAllText(securityFile) : null;
            var notifications = new Notifications();
            // Only INotification resolves, to the recorder; every other service request gets null.
            IoC.GetInstance = (service, key) => service == typeof(INotification) ? notifications : null;
            try
            {
                // Security not set up: every right is granted.
                File.Delete(securityFile);
                Assert.True(new DeployPageViewModel().DeployOnSchedule());
                Assert.Empty(notifications.Messages);

                // Security on, no right granted to anyone: the page says why and refuses.
                Directory.CreateDirectory(Path.GetDirectoryName(securityFile));
                File.WriteAllText(securityFile, "<Security Enabled=\"True\"><SecurityOptions AllowLoginOverride=\"False\" /><UserRights /></Security>");
                File.SetLastWriteTimeUtc(securityFile, DateTime.UtcNow.AddMinutes(1));
                Assert.False(new DeployPageViewModel().DeployOnSchedule());
                Assert.Contains(notifications.Messages, message => !string.IsNullOrEmpty(message));
            }
            finally
            {
                File.Delete(securityFile);
                if (saved != null)
                {
                    File.WriteAllText(securityFile, saved);
                }
            }
        }

        [Fact]
        public void ShellHostsThePageItsSelectedPageActivates()
        {
            // The shell, built by the kernel as the bootstrapper builds it (start page as tab page 0),
            // goes to the start page: its main area (ShellView.xaml) must show that page.
            var start = new StartPageViewModel();
            var events = new EventAggregator();
            var kernel = new StandardKernel();
            kernel.Bind<IEventAggregator>().ToConstant(events);
            kernel.Bind<INotification>().ToConstant(new Notifications());
            // The tab pages the shell takes, with the start page first as tab page 0.
            kernel.Bind<ObservableCollection<ITabPageViewModel>>().ToConstant(new ObservableCollection<ITabPageViewModel> { start, new DeployPageViewModel() });
            IoC.GetInstance = (service, key) => kernel.Get(service);
            // Loaded by full name through reflection and built by the kernel, which supplies the
            // bindings above.
            var shellType = typeof(StartPageViewModel).Assembly.GetType("Seagull.IntegrationUI.Builder.Main.ViewModels.ShellViewModel");
            var shell = kernel.Get(shellType);

            // Navigation goes only through the event aggregator; the shell is expected to handle
            // this message and make the start page its hosted page.
            events.Publish(new ShellNavigateActiveViewMessage(ShellNavigateActiveViewMessage.ViewID.Start));

            var root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up the parent folders until one holds All.sln, so the test must run from
            // inside the source tree.
            while (!File.Exists(Path.Combine(root, "All.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            var view = File.ReadAllText(Path.Combine(root, "008_SeagullIntegrationUIBuilderMain", "src", "Views", "ShellView.xaml"));
            // Takes the property name from the first ContentControl whose cal:View.Model binds a
            // plain property; for example, {Binding Foo} yields "Foo". The test then reads that
            // property from the shell.
            var hosted = Regex.Match(view, @"<ContentControl cal:View.Model=""\{Binding (\w+)\}""").Groups[1].Value;
            Assert.Same(start, shellType.GetProperty(hosted).GetValue(shell));
        }

        /// <summary>An integration's page without its views (they need WPF).</summary>
        private class Integration : IntegrationViewModelBase
        {
            /// <summary>
            /// An empty MessageQueueIntegration serves only as the owning integration page that
            /// action view models take.
            /// </summary>
            public Integration()
                : base(new MessageQueueIntegration())
            {
            }
        }

        [Fact]
        public void NewCommandLinePrintActionGetsAPageThatEditsItsCommandLine()
        {
            // The factory and action view model names as NinjectBindings.Load binds them (its views need WPF, so not Load itself).
            var kernel = new StandardKernel();
            kernel.Bind<IEventAggregator>().ToConstant(new EventAggregator());
            kernel.Bind<UndoRedoOperation>().ToConstant(new UndoRedoOperation());
            // The factory resolves a screen using its first argument as the name, which matches
            // the Named bindings below.
            kernel.Bind<IViewModelFactory>().ToFactory(() => new NinjectBindings.UseFirstArgumentAsNameInstanceProvider());
            // Binds every concrete ActionViewModelBase subclass whose name ends in "ViewModel"
            // under its own type name.
            foreach (var type in ViewBindingTests.Types("IntegrationBuilder").Where(t => t.Name.EndsWith("ViewModel") && !t.IsAbstract && typeof(ActionViewModelBase).IsAssignableFrom(t)))
            {
                kernel.Bind<IScreen>().To(type).Named(type.Name);
            }
            IoC.GetInstance = (service, key) => kernel.Get(service);
            // As the new-action wizard makes the action and its group gives it a page.
            var action = (BarTenderCommandLineAction)IntegrationActionFactory.CreateIntegrationAction(IntegrationActionFactory.ActionTypeId.CommandLinePrint);

            // The group chooses the page type for the action; a null result would mean no page was
            // found for this action type.
            var page = ActionGroupViewModel.CreateActionViewModelHierarchy(action, new Integration());

            Assert.NotNull(page);
            // The page's command line box binds CommandLineString (BarTenderCommandLineActionView.xaml).
            page.GetType().GetProperty("CommandLineString").SetValue(page, "/P /C=2");
            // Setting the page's text must write straight through to the action's CommandLine data
            // target.
            Assert.Equal("/P /C=2", (string)action.CommandLine.Value);
        }

        [Fact]
        public void StartupCommandLineReadsTheFileHandedOnToANewInstance()
        {
            // As AppBootstrapper hands a further file to a new instance and then parses its arguments.
            IDictionary<string, string[]> args = CommandLine.ParseCommandLineArgs(
                new[] { "/nosplash", @"IntegrationFile=C:\My Jobs\Orders.btin", "Other.btin" }, "/", true);

            // The keys "NoSplash" and "integrationfile" both find entries, so switch names match
            // regardless of case. The token without a slash is still read as a switch, while the
            // bare "Other.btin" is not added to its values.
            Assert.True(args.ContainsKey("NoSplash"));
            Assert.Equal(new[] { @"C:\My Jobs\Orders.btin" }, args["integrationfile"]);
        }

        [Fact]
        public void StartupCommandLineKeepsLibraryPathsAndTheFirstOfRepeatedSwitches()
        {
            IDictionary<string, string[]> args = CommandLine.ParseCommandLineArgs(
                new[] { "/IntegrationFile=lib://Orders.btin", "/INTEGRATIONFILE=second.btin" }, "/", true);

            Assert.Equal("lib://Orders.btin", args["IntegrationFile"].Single().Trim());
        }

        [Theory]
        [InlineData("/F=\"C:\\Labels\\Box Label.btw\" /P /C=3 /S=2 /CLOSE")]
        [InlineData("/S /X @more.txt")]
        [InlineData("/MediaHandling=\"Action=PageBreak;Occurrence=AfterEveryPage;NumberLabels=5;IgnoreCase=true\"")]
        [InlineData("")]
        public void PrintCommandLineAcceptsKnownParameters(string commandLine)
        {
            // Validate is expected not to throw on these cases (a quoted path with spaces,
            // switches without values, an @ file, and MediaHandling key=value pairs), and
            // TryValidate must agree; the empty string is valid.
            BTCommandLineParameters.Validate(commandLine);
            Assert.True(BTCommandLineParameters.TryValidate(commandLine));
        }

        [Theory]
        [InlineData("/XYZ=1")]
        [InlineData("/P=3")]
        [InlineData("/C")]
        [InlineData("Labels.btw")]
        [InlineData("/MediaHandling=\"NumberLabels=five\"")]
        [InlineData("/MediaHandling=\"Color=Red\"")]
        public void PrintCommandLineRefusesUnknownOrMalformedParameters(string commandLine)
        {
            // Refused: an unknown switch, /P given a value, /C without one, a bare word with no
            // slash, a non-numeric NumberLabels, and an unknown MediaHandling key.
            Assert.False(BTCommandLineParameters.TryValidate(commandLine));
        }

        [Fact]
        public void PrintCommandLineParameterKeepsTheQuotesOfItsValue()
        {
            // The C# literal is /PRN="Office ""A""". The key loses its slash, but the value keeps
            // its outer quotes and the doubled inner quotes exactly as written.
            KeyValuePair<string, string> parameter = BTCommandLineParameters.ParseOneParameter("/PRN=\"Office \"\"A\"\"\"");

            Assert.Equal("PRN", parameter.Key);
            Assert.Equal("\"Office \"\"A\"\"\"", parameter.Value);
        }

        [Fact]
        public void MonthDaysConvertToTheStoredDayNumbersAndBack()
        {
            // 1, 15 and 31 map to their own flags and 32 maps to DayLast, while 0 and 40 are
            // dropped.
            MonthDays days = TimeUnitsHelp.ConvertToMonthDays(new[] { 31, 1, 15, 32, 0, 40 });

            Assert.Equal(MonthDays.Day01 | MonthDays.Day15 | MonthDays.Day31 | MonthDays.DayLast, days);
            // Converting back gives ascending day numbers, with DayLast as 32; None gives an empty
            // list.
            Assert.Equal(new[] { 1, 15, 31, 32 }, days.ConvertToIntegerDays());
            Assert.Empty(MonthDays.None.ConvertToIntegerDays());
        }

        [Theory]
        [InlineData("200-206,300,305-307", true)]
        [InlineData(" 200 , 404 ", true)]
        [InlineData("", true)]
        [InlineData("206-200", false)]
        [InlineData("200,,300", false)]
        [InlineData("OK", false)]
        [InlineData("99", false)]
        [InlineData("200-300-400", false)]
        public void WebRequestSuccessfulStatusCodes(string codes, bool valid)
        {
            // Valid: comma-separated codes and low-high ranges, with spaces allowed around items,
            // and the empty string. Invalid: a reversed range, an empty item, a word, a two-digit
            // code, and a range with three parts.
            Assert.Equal(valid, HttpStatusCodes.IsSuccessfulStatusCodesValid(codes));
        }

        [Fact]
        public void DefaultNamesSkipTheNamesTaken()
        {
            var taken = new HashSet<string> { "Accept", "Accept (2)" };

            // "Accept" and "Accept (2)" are taken, so numbering starts at 2 and the result is
            // "Accept (3)". "Age" is free, so it comes back unformatted.
            Assert.Equal("Accept (3)", Utility.GetNextDefaultName("Accept", "Accept ({0})", taken.Contains));
            Assert.Equal("Age", Utility.GetNextDefaultName("Age", "Age ({0})", taken.Contains));
        }

        private class Page
        {
            public string Title { get; set; }

            public void ExecuteCopyIntegration()
            {
            }
        }

        [Fact]
        public void MemberNamesComeFromExpressions()
        {
            var page = new Page();

            // Both helpers read the member name from the expression tree without running the
            // member.
            Assert.Equal("Title", Utility.GetPropertyName(() => page.Title));
            Assert.Equal("ExecuteCopyIntegration", Utility.GetMethodName<Page>(x => x.ExecuteCopyIntegration()));
        }

        [Fact]
        public void RecentListKeepsEachFileOnceNewestFirstAndDropsOldUnpinnedFilesWhenRead()
        {
            var list = new RecentList();
            list.AddItem(@"C:\Jobs\a.btin");
            list.AddItem(@"C:\Jobs\b.btin");
            list.AddItem(@"C:\Jobs\a.btin");
            // Adding a path that is already listed moves it to the front instead of adding it
            // twice.
            Assert.Equal(new[] { @"C:\Jobs\b.btin", @"C:\Jobs\a.btin" }, list.Select(item => item.Path));

            for (int index = 0; index < 30; index++)
            {
                list.AddItem(@"C:\Jobs\" + index + ".btin");
            }
            list.Single(item => item.Path == @"C:\Jobs\a.btin").IsPinned = true;

            // 32 paths are stored (a, b and 0 to 29). Reading them back keeps 25, newest first
            // with 29 at the top. The pinned a is kept even though it is old, while the older
            // unpinned b is dropped.
            RecentList read = RecentList.FromXML(list.ToXML());

            Assert.Equal(25, read.Count);
            Assert.Contains(read.PinnedItems, item => item.Path == @"C:\Jobs\a.btin");
            Assert.Equal(@"C:\Jobs\29.btin", read.First().Path);
            Assert.DoesNotContain(read, item => item.Path == @"C:\Jobs\b.btin");
        }

        /// <summary>What an action's page needs from the container, as the bootstrapper binds it.</summary>
        private static void BindPageServices()
        {
            // Each call installs a fresh undo stack and event aggregator; every other service
            // request resolves to null.
            var undo = new UndoRedoOperation();
            var events = new EventAggregator();
            IoC.GetInstance = (service, key) => service == typeof(UndoRedoOperation) ? undo : service == typeof(IEventAggregator) ? (object)events : null;
        }

        [Fact]
        public void StringTransformCountSpunWhileAllOccurrencesAreChosenIsNotSaved()
        {
            BindPageServices();
            var action = new StringTransformAction();
            var page = new StringTransformActionViewModel(action, new Integration());

            // A new action stores 0 here. Setting the spin box while all occurrences are chosen
            // must leave the stored value at 0.
            page.SpinMaxOccurrences = 3;

            Assert.Equal(0, action.MaxOccurrences);
        }

        [Fact]
        public void SendSocketTimeoutTurnedOffAndOnAgainKeepsItsStoredValue()
        {
            BindPageServices();
            var action = new SendSocketAction { SendTimeout = 5000 };
            var page = new SendSocketActionViewModel(action, new Integration());

            // Turning the timeout off and then on again must bring back 5000, not a default value
            // or 0.
            page.CanSendTimeout = false;
            page.CanSendTimeout = true;

            Assert.Equal(5000, action.SendTimeout);
        }

        [Fact]
        public void ForEachRecordStepReadingTheEventDataShowsItWhenOpened()
        {
            BindPageServices();
            var integration = new DatabaseIntegration();
            var action = new ForEachDatabaseRecordAction { RecordSet = BarTender.Services.Integrations.DataTarget.CreateDataTarget("%EventData%") };
            integration.Actions.Add(action);

            // The RecordSet reads the %EventData% variable, so building the page should set
            // UseEventData right away.
            var page = new ForEachDatabaseRecordActionViewModel(action, new Integration());

            Assert.True(page.UseEventData);
        }

        [Fact]
        public void UndoingTwoDraggedSortOrderRowsPutsEachBackInItsPlace()
        {
            var undo = new UndoRedoOperation();
            IoC.GetInstance = (service, key) => service == typeof(UndoRedoOperation) ? undo : null;
            var order = new List<SortOrderItem>
            {
                new SortOrderItem { Field = SortOrderField.Name },
                new SortOrderItem { Field = SortOrderField.Size },
                new SortOrderItem { Field = SortOrderField.CreationTime }
            };
            // A copy of the starting order, compared against after the undos.
            var stored = order.ToList();
            // The collection wraps order itself, so each remove or insert changes the stored list
            // and the undo stack.
            var rows = new SortOrderItemObservableCollection(order);

            // The grid drags a row as a remove and an insert: the first row to the end, then the
            // middle row to the top.
            var dragged = rows[0];
            rows.RemoveAt(0);
            rows.Insert(2, dragged);
            dragged = rows[1];
            rows.RemoveAt(1);
            // Trace: [Name, Size, CreationTime]; moving the first row to the end gives [Size,
            // CreationTime, Name]; moving row 1 to the top gives [CreationTime, Size, Name].
            rows.Insert(0, dragged);
            undo.Undo();
            // Two undos must restore the starting order, so each remove-and-insert drag counts as
            // one undo step.
            undo.Undo();

            Assert.Equal(stored, order);
        }

        [Fact]
        public void RenamingAPairWhoseKeyIsNotInItsDictionaryRenamesThePairAndLeavesTheDictionaryAsItWas()
        {
            var headers = new Dictionary<string, string>();
            // The pair starts with the key "Accept", which the empty dictionary does not hold.
            var pair = new ObservableStringPair(headers, "Accept");

            pair.DictionaryKey = "Host";

            Assert.Equal("Host", pair.DictionaryKey);
            // The pair takes the new name, but since its old key was never in the dictionary,
            // nothing is added or moved there.
            Assert.Empty(headers);
        }

        [Fact]
        public void ShowingTheDisconnectOptionSelectsTheStoredDisconnectEvent()
        {
            // A read socket step stored with the disconnect event, its page opened while the
            // protocol hides that option.
            var disconnect = new DisconnectedStreamDataEvent();
            // false starts the view model with the disconnect option hidden, even though the
            // stored event is the disconnect event.
            var triggerEvent = new TriggerDataEventViewModel(disconnect, false);

            // Showing the option must select the same event instance the step stored, not a new
            // one.
            triggerEvent.ShowDisconnectEventData(true);

            Assert.Same(disconnect, triggerEvent.SelectedTriggerDataEventItem.DataEvent);
        }
    }
}
