/*
 * Command-line tool that registers or removes a set of machine setup items (local user accounts,
 * firewall entries, performance counters, a security folder and a property schema), chosen by a
 * leading "+", "-" or "t" argument. Main parses the arguments into Instruction objects, and DoWork
 * wraps each one in a Job and queues it on the thread pool. TryOperation runs each job, and
 * records any failure in the shared failed counter and in the job's feedback. In register mode the
 * account jobs share static state in ProtectedUserAccount, and a second Barrier orders them: the
 * group references are resolved first, then the accounts are added, then the group is chosen. In
 * "t" mode the process only runs the impersonation test and returns its bitfield as the exit code,
 * which is how LaunchTestProcess reads a result from a child run under another account.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.DirectoryServices;
using System.Security.Principal;
using System.Threading;
using System.Security.AccessControl;
using System.IO;
using System.Security;
using System.Diagnostics;

namespace Seagull.Register
{
    /// <summary>
    /// Process-wide state lives in static fields: Parse sets mode once, and the thread-pool jobs
    /// share failed and the barriers.
    /// </summary>
    class Program
    {
        enum Mode { Register, Unregister, TestImpersonation }
        /// <summary>
        /// Parse writes this before any job is queued. After that every job only reads it.
        /// </summary>
        static Mode mode;

        /// <summary>
        /// TryOperation increments this with Interlocked from worker threads. Main reads it for the
        /// exit code, and AwaitUAPhase reads it to abort waiting account jobs.
        /// </summary>
        static long failed = 0;
        /// <summary>
        /// The barrier starts with one participant, the main thread. DoWork adds one per job and
        /// each job removes itself when done, so the main thread's SignalAndWait returns only after
        /// every job has left.
        /// </summary>
        static Barrier jobBarrier = new Barrier(1);
        /// <summary>
        /// Stays null unless register mode includes a user operation. Only jobs flagged userAddJob
        /// touch it.
        /// </summary>
        static Barrier userAddBarrier = null;

        class Job
        {
            public Instruction instruction;
            /// <summary>
            /// Only the job's own worker thread appends here. The main thread prints it after
            /// jobBarrier releases.
            /// </summary>
            public StringBuilder feedback = new StringBuilder();
            public AccountData account;
            /// <summary>
            /// userAddJob marks a participant of userAddBarrier that must remove itself on exit.
            /// failed is echoed as "FAIL" in the summary. complete is set as the last step of
            /// TryOperation.
            /// </summary>
            public bool userAddJob = false, failed = false, complete = false;
        }

        /// <summary>
        /// An operation plus its string arguments. In publicOperations the strings are only labels:
        /// ShowUsage prints them, and Parse uses their count as the number of following arguments
        /// to consume.
        /// </summary>
        public class Instruction
        {
            public Operation op;
            public List<string> parameters = new List<string>();

            public Instruction(Operation operation)
            {
                op = operation;
            }

            public Instruction(Operation operation, string param1)
            {
                op = operation;
                parameters.Add(param1);
            }

            public Instruction(Operation operation, string param1, string param2)
            {
                op = operation;
                parameters.Add(param1);
                parameters.Add(param2);
            }

            /// <summary>
            /// Keeps the caller's list itself rather than a copy. Parse always passes a freshly
            /// built list.
            /// </summary>
            public Instruction(Operation operation, List<string> param)
            {
                op = operation;
                parameters = param;
            }
        }

        /// <summary>
        /// Templates that drive both the usage text and Parse's lookup table. Firewall takes two
        /// arguments and PropertyFile takes one, so for example "Firewall app.exe desc" consumes
        /// three arguments.
        /// </summary>
        static Instruction[] publicOperations =
        {
            new Instruction( Operation.SecurityUser ),
            new Instruction( Operation.MaestroUser ),
            new Instruction( Operation.Firewall, "path", "localized description" ),
            new Instruction( Operation.PerformanceCounter ),
            new Instruction( Operation.SecurityFolder ),
            new Instruction( Operation.PropertyFile, "file" ),
        };

        /// <summary>
        /// Each member is a distinct bit, so Parse can OR the requested operations into one summary
        /// value. InitUserAdd, AddUsersToGroup and AddUser are never mapped by Parse. DoWork
        /// creates them internally.
        /// </summary>
        [Flags]
        public enum Operation
        {
            SecurityUser = 1, MaestroUser = 2,
            SecurityFolder = 4, Firewall = 8,
            PerformanceCounter = 16,
            InitUserAdd = 32, AddUsersToGroup = 64, AddUser = 128,
            TestImpersonation = 256,
            PropertyFile = 512,
        }

        /// <summary>
        /// Exit codes: 1 for usage errors, 3 for duplicate operations, 2 if any job failed, 0 on
        /// success. In "t" mode the exit code is the impersonation bitfield instead.
        /// </summary>
        static int Main(string[] args)
        {
            Operation opOverview;
            var operations = Parse(args, out opOverview);

            // Require at least one entry (not counting +/-).
            if (operations == null || operations.Count() == 0)
                return ShowUsage();

            // Test mode accepts exactly one instruction, "t TestImpersonation <path>". Any other
            // operation with "t" shows usage.
            if (mode == Mode.TestImpersonation)
            {
                if (operations.Count == 1 &&
                    operations[0].op == Operation.TestImpersonation &&
                    operations[0].parameters.Count == 1)
                {
                    // The bitfield becomes the exit code so a parent process can read it without
                    // parsing output.
                    return ProtectedUserAccount.PerformImpersonationTest(operations[0].parameters[0]);
                }
                else
                    return ShowUsage();
            }

            // Check for duplicates.
            if (operations.Count() != operations.Select(o => o.op).Distinct().Count())
            {
                // Parameters are not compared, so "+ Firewall a b Firewall c d" still counts as a
                // duplicate and exits with 3 before any job runs.
                Console.WriteLine("Duplicate parameters are not permitted.");
                return 3;
            }

            DoWork( operations, opOverview );

            Console.WriteLine("\n------------------------------------");

            // It is safe to read this here because DoWork returns only after every job has removed
            // itself from jobBarrier.
            var result = Interlocked.Read(ref failed) == 0;
            Console.WriteLine(result ? "Done." : "Failed.");

            return result ? 0 : 2;
        }

        /// <summary>
        /// The text is built from publicOperations, so TestImpersonation is accepted by Parse but
        /// not advertised.
        /// </summary>
        static int ShowUsage()
        {
            Console.Write("Usage: Register + or -");
            foreach (var i in publicOperations)
            {
                Console.Write(" [" + i.op.ToString());
                foreach (var j in i.parameters)
                    Console.Write(" \"" + j + "\"");
                Console.Write("]");
            }
            Console.WriteLine("\nExample: Register + SecurityUser MaestroUser PerformanceCounter");

            return 1;
        }

        /// <summary>
        /// Returns null on any error: too few arguments, an unknown mode, an unknown operation or
        /// missing parameters. opOverview collects the flags of every recognised operation.
        /// </summary>
        static List<Instruction> Parse(string[] args, out Operation opOverview)
        {
            // Require at least two args (+/- and one or more parameters).
            opOverview = 0;
            if (args.Count() < 2)
                return null;

            List<Instruction> ret = new List<Instruction>();

            // The mode token is matched exactly, while operation names are matched
            // case-insensitively.
            switch (args[0])
            {
                case "+": mode = Mode.Register; break;
                case "-": mode = Mode.Unregister; break;
                case "t": mode = Mode.TestImpersonation; break;
                default: return null;
            }

            // Keys are lower-cased enum names, so "firewall" and "FIREWALL" both match. The keys
            // are distinct because enum names are distinct.
            Dictionary<string, Instruction> operationMap = new Dictionary<string, Instruction>();
            foreach (var i in publicOperations)
                operationMap.Add(i.op.ToString().ToLowerInvariant(), i);
            // Added apart from publicOperations so it can be parsed but is not listed by
            // ShowUsage.
            operationMap.Add(Operation.TestImpersonation.ToString().ToLowerInvariant(), new Instruction(Operation.TestImpersonation, "path"));

            for (int i = 1; i < args.Count(); i++)
            {
                Instruction op = null;
                string argLower = args[i].ToLowerInvariant();
                if (!operationMap.TryGetValue(argLower, out op))
                {
                    Console.WriteLine("Unrecognized operation: " + args[i]);
                    return null;
                }

                opOverview |= op.op;

                // A new Instruction is built so the shared template object is never handed to a
                // job.
                if (op.parameters.Count == 0)
                {
                    ret.Add(new Instruction(op.op));
                    continue;
                }

                // Example: with args "+ Firewall x", i=1 and two parameters give 1+2 >= 3, so the
                // command is rejected. "+ Firewall x y" gives 3 >= 4, which is false, so it is
                // accepted.
                if (i + op.parameters.Count >= args.Count())
                {
                    Console.WriteLine("Insufficient parameters for " + op.op.ToString());
                    return null;
                }

                List<string> param = new List<string>();

                // Trace for "+ Firewall a b PerformanceCounter": i=1 and termination=4. The loop
                // copies args[2] and args[3] and leaves i=4.
                int termination = i + op.parameters.Count + 1;
                i++;
                for (; i < termination; i++)
                {
                    param.Add(args[i]);
                }
                // Steps back one because the outer for loop increments i again. This lands on
                // args[4], PerformanceCounter.
                i--;

                ret.Add(new Instruction(op.op, param));
            }

            return ret;
        }

        /// <summary>
        /// Builds one Job per instruction, restructures the account jobs in register mode, runs
        /// every job in parallel, waits for all of them, then prints one result line per job.
        /// </summary>
        private static void DoWork(List<Instruction> operations, Operation opOverview)
        {
            List<Job> work = new List<Job>();
            // The mask covers only the two user operations requested on the command line, so the
            // internal operations added below are not matched by it.
            const Operation bothUserAddOps = Operation.SecurityUser | Operation.MaestroUser;

            foreach (var op in operations)
            {
                work.Add(new Job() { instruction = op });
            }

            // Hard-code some knowledge about the sequence of steps to add user accounts.
            // We cannot parallelize these steps well, however, the rest of the
            // operations are independent and can run in any order.
            if (mode == Mode.Register && (opOverview & bothUserAddOps) != 0)
            {
                // I wanted a way to add steps to the list of jobs and tell Barrier "Hey, hold on..." but I
                // can't do that, so remove the jobs and add them separately.
                Action<Operation, AccountData> add =
                    (o,a) => work.Add(new Job() { userAddJob=true, instruction = new Instruction(o), account = a });
                // Order in the list does not control execution, which is ordered by the barrier
                // phases. It does set the order of the printed summary.
                add(Operation.InitUserAdd, null);
                if ((opOverview & Operation.SecurityUser) != 0)
                {
                    add(Operation.AddUser, ProtectedUserAccount.BTSU);
                }
                if ((opOverview & Operation.MaestroUser) != 0)
                {
                    add(Operation.AddUser, ProtectedUserAccount.Maestro);
                }
                // Both test accounts are always added, whichever user operations were requested,
                // because DetermineBestGroup needs them.
                add(Operation.AddUser, ProtectedUserAccount.TestUserS);
                add(Operation.AddUser, ProtectedUserAccount.TestUserA);
                // Deadlock possibility:
                // If the FolderOp finishes first, AddUsersToGroup will still be waiting when
                // removing the jobs to add later. The Barrier won't be signaled since no one
                // will reach it for the third count. The user add job will never finish.
                // You can't even RemoveParticipant() since the Barrier will just reject you
                // with MayNotLeaveBeforeOthers due to an incomplete cycle, leading to another
                // deadlock.
                // Solution: Add the group op job first, avoid the issue.
                add(Operation.AddUsersToGroup, null);

                // The requested SecurityUser and MaestroUser jobs are dropped, because the AddUser
                // jobs above replace them. In unregister mode they stay and remove the accounts
                // instead.
                work.RemoveAll((j) => (j.instruction.op & bothUserAddOps) != 0 );

                // Making the folder job a barrier participant holds it until both account phases
                // have completed.
                if ((opOverview & Operation.SecurityFolder) != 0)
                {
                    // The folder job should run after the 3rd step.
                    work.Find((j) => (j.instruction.op & Operation.SecurityFolder) != 0).userAddJob = true;
                }

                // We need a barrier for the users phase.
                userAddBarrier = new Barrier(work.Count((j) => j.userAddJob));
            }

            // Example: "+ SecurityUser SecurityFolder" yields SecurityFolder, InitUserAdd, three
            // AddUser jobs and AddUsersToGroup. That gives userAddBarrier 6 participants and
            // jobBarrier 7, counting the main thread.
            jobBarrier.AddParticipants(work.Count);

            Console.Write(mode == Mode.Register ? "Installing...\n" : "Removing...\n");
            // Jobs start concurrently. Any ordering between them comes only from userAddBarrier.
            foreach (var job in work)
                ThreadPool.QueueUserWorkItem(TryOperation, job);

            // Returns once every job has called RemoveParticipant, whether it succeeded or not.
            jobBarrier.SignalAndWait();

            // Jobs are printed in list order, each prefixed with "FAIL " or spaces, followed by
            // any feedback text.
            foreach (var job in work)
            {
                string ret = job.failed ? "FAIL " : "     ";
                Console.Write(ret + job.instruction.op.ToString());

                if (job.feedback.Length == 0)
                    Console.WriteLine();
                else
                    Console.WriteLine(": " + job.feedback.ToString());
            }
        }

        /// <summary>
        /// Each call signals once and waits for the phase to finish. A phase completes when every
        /// remaining participant has either signaled or removed itself. After each phase a failure
        /// elsewhere aborts the caller with an exception.
        /// </summary>
        private static void AwaitUAPhase(int count)
        {
            // Hard-coded knowledge of the total number of 'phases' the user add operations undergo.
            for (int i = 0; i < count; i++)
            {
                userAddBarrier.SignalAndWait();

                // Exit point when something else fails.
                if (Interlocked.Read(ref failed) > 0)
                    throw new Exception("Aborted due to other failures.");
            }
        }

        static void TryOperation(object o)
        {
            Job j = (Job)o;
            try
            {
                StringBuilder output = j.feedback;
                List<string> param = j.instruction.parameters;
                if (mode == Mode.Register)
                {
                    switch (j.instruction.op)
                    {
                        // This job does not wait. Phase 0 completes only after it has set the
                        // group references and removed itself, so every AddUser runs after the
                        // groups are known.
                        case Operation.InitUserAdd: ProtectedUserAccount.InitAdd(); break;
                        case Operation.AddUser:
                            // Phase 1 completes when all AddUser jobs have finished their account
                            // and left the barrier, which releases the two-phase waiters.
                            AwaitUAPhase(1);
                            ProtectedUserAccount.AddAccount(j.account, output);
                            break;
                        case Operation.AddUsersToGroup:
                            // Waiting two phases means every account exists before the group
                            // choice starts.
                            try { AwaitUAPhase(2); }
                            catch
                            {
                                // DetermineBestGroup will not run, so remove the test accounts here.
                                var ignore = new StringBuilder();
                                // AddUser jobs may already have created the test accounts.
                                // DetermineBestGroup's cleanup will not run on this path, so they
                                // are deleted here before the failure propagates.
                                ProtectedUserAccount.RemoveAccount(ProtectedUserAccount.TestUserS, ignore);
                                ProtectedUserAccount.RemoveAccount(ProtectedUserAccount.TestUserA, ignore);
                                throw;
                            }
                            ProtectedUserAccount.DetermineBestGroup(output);
                            break;
                        // Parse guarantees that param holds exactly the number of values the
                        // template declares, so these indices are in range.
                        case Operation.Firewall: RegisterOperations.RegisterFirewallException(param[0], param[1]); break;
                        case Operation.PerformanceCounter: RegisterOperations.RegisterPerformanceCounter(output); break;
                        case Operation.SecurityFolder:
                            // This is true only in register mode with a user operation. Otherwise
                            // the folder is prepared immediately without waiting.
                            if (j.userAddJob)
                                AwaitUAPhase(2); // Has to wait until the impersonation test completes.
                            RegisterOperations.PrepareLocalSecurityFolder();
                            break;
                        case Operation.PropertyFile: PropertyOperations.RegisterProperties(param[0]); break;
                    }
                }
                else
                {
                    // Unregister jobs use no second barrier and run fully independently. A missing
                    // account only adds "User not found." to the feedback.
                    switch (j.instruction.op)
                    {
                        // The user accounts are using static data, but they should technically be
                        // individualized as to the installed path.
                        case Operation.SecurityUser: ProtectedUserAccount.RemoveAccount(ProtectedUserAccount.BTSU, output); break;
                        case Operation.MaestroUser: ProtectedUserAccount.RemoveAccount(ProtectedUserAccount.Maestro, output); break;
                        case Operation.Firewall: RegisterOperations.UnregisterFirewallException(param[0]); break;
                        case Operation.PerformanceCounter: RegisterOperations.UnregisterPerformanceCounter(output); break;
                        case Operation.SecurityFolder: RegisterOperations.RemoveLocalSecurityFolder(); break;
                        case Operation.PropertyFile: PropertyOperations.UnregisterProperties(param[0]); break;
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception in a job is turned into a failure mark and a message instead of
                // escaping the worker thread.
                Interlocked.Increment(ref failed);
                j.failed = true;
                // DirectoryEntry.Invoke wraps errors in TargetInvocationException, so the inner
                // message is preferred when there is one.
                var exp = e.InnerException ?? e;
                j.feedback.Append(exp.Message);
            }

            // Removal happens on success and on failure alike, so the remaining account jobs can
            // finish their phases.
            if (j.userAddJob)
                userAddBarrier.RemoveParticipant();

            // The last participant to leave releases the main thread's SignalAndWait in DoWork.
            jobBarrier.RemoveParticipant();

            j.complete = true;
        }
    }

    /// <summary>
    /// Wraps the Windows Firewall COM manager obtained by ProgID. If the manager cannot be created,
    /// _fwMgr stays null and every method does nothing. Every method also discards any exception it
    /// hits.
    /// </summary>
    public class FirewallManager
    {
        public enum PortType
        {
            /// <summary>
            /// These values are the IP protocol numbers, so they can be cast straight to
            /// NET_FW_IP_PROTOCOL_.
            /// </summary>
            TCP = 6,
            UDP = 17
        }

        private NetFwTypeLib.INetFwMgr _fwMgr;

        public FirewallManager()
        {
            try
            {
                Type F = Type.GetTypeFromProgID("HNetCfg.FwMgr");
                _fwMgr = (NetFwTypeLib.INetFwMgr)Activator.CreateInstance(F);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds an enabled port rule, open to any scope and IP version, to the current profile's
        /// globally open ports.
        /// </summary>
        public void RegisterPort(int port, PortType type, string exceptionName)
        {
            try
            {
                if (_fwMgr != null)
                {
                    Type T = Type.GetTypeFromProgID("HNetCfg.FWOpenPort");
                    NetFwTypeLib.INetFwOpenPort N = (NetFwTypeLib.INetFwOpenPort)Activator.CreateInstance(T);
                    N.Scope = NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                    N.IpVersion = NetFwTypeLib.NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
                    N.Enabled = true;
                    N.Name = exceptionName;
                    N.Port = port;
                    N.Protocol = (NetFwTypeLib.NET_FW_IP_PROTOCOL_)type;

                    // Only the profile current at call time is changed.
                    NetFwTypeLib.INetFwProfile profile = _fwMgr.LocalPolicy.CurrentProfile;
                    profile.GloballyOpenPorts.Add(N);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ports are identified by number and protocol only. The exception name plays no part in
        /// removal.
        /// </summary>
        public void UnregisterPort(int port, PortType type)
        {
            try
            {
                if (_fwMgr != null)
                {
                    var profile = _fwMgr.LocalPolicy.CurrentProfile;
                    profile.GloballyOpenPorts.Remove(port, (NetFwTypeLib.NET_FW_IP_PROTOCOL_)type);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Authorizes an executable by its image path, enabled for any scope and IP version, in the
        /// current profile.
        /// </summary>
        public void RegisterApplication(string applicationFileName, string exceptionName)
        {
            try
            {
                if (_fwMgr != null)
                {
                    var T = Type.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication");
                    NetFwTypeLib.INetFwAuthorizedApplication N = (NetFwTypeLib.INetFwAuthorizedApplication)Activator.CreateInstance(T);
                    N.Scope = NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                    N.IpVersion = NetFwTypeLib.NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
                    N.Enabled = true;
                    N.Name = exceptionName;
                    N.ProcessImageFileName = applicationFileName;

                    NetFwTypeLib.INetFwProfile profile = _fwMgr.LocalPolicy.CurrentProfile;
                    profile.AuthorizedApplications.Add(N);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The image file name is the key for removal, so it must match the path used when
        /// registering.
        /// </summary>
        public void UnregisterApplication(string applicationFileName)
        {
            try
            {
                if (_fwMgr != null)
                {
                    var profile = _fwMgr.LocalPolicy.CurrentProfile;
                    profile.AuthorizedApplications.Remove(applicationFileName);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Static description of one local account, plus the state AddAccount records for it.
    /// </summary>
    public class AccountData
    {
        /// <summary>
        /// GUID is used as the account password, both in SetPassword and when starting a process as
        /// this account.
        /// </summary>
        public string GUID, Name, FullName, Description;
        /// <summary>
        /// Set by AddAccount. DetermineBestGroup treats a non-null entry as "added in this run".
        /// </summary>
        public DirectoryEntry userEntry;
        /// <summary>
        /// When true, AddAccount strips existing group memberships and does not write the
        /// hidden-user list entry.
        /// </summary>
        public bool previouslyExisted;

        public AccountData(string guid, string name, string full, string desc)
        {
            GUID = guid;
            Name = name;
            FullName = full;
            Description = desc;
        }
    }

    /// <summary>
    /// Manages local accounts through the WinNT provider. All state is static and shared by the
    /// account jobs, so the barrier ordering in Program is what keeps InitAdd, AddAccount and
    /// DetermineBestGroup in sequence.
    /// </summary>
    public class ProtectedUserAccount
    {
        // IMPORTANT: Do NOT change the GUIDs.
        public static AccountData BTSU = new AccountData("<SECURITY_USER_PASSWORD>",
            "$BarTender_Security$", "BarTender Security User", "BarTender Security standard user account.");
        public static AccountData Maestro = new AccountData("<MAESTRO_USER_PASSWORD>",
            "$Printer_Maestro$", "Printer Maestro Remote User", "Account for unprivileged access to printer management features.");

        /// <summary>
        /// The two temporary accounts exist only for the impersonation probe. They are deleted in
        /// DetermineBestGroup's finally block or in the AddUsersToGroup failure path.
        /// </summary>
        public static AccountData TestUserS = new AccountData("<SECURITY_USER_PASSWORD>",
            "$Temp_UserS$", "Temporary user; please delete.", "The BarTender installer added this user account to check for " +
            "known issues and provide workarounds.");
        public static AccountData TestUserA = new AccountData("<SECURITY_USER_PASSWORD>",
            "$Temp_UserA$", "Temporary user; please delete.", "The BarTender installer added this user account to check for " +
            "known issues and provide workarounds.");

        const string keyNameWinlogon = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon";

        // Every computer will have exactly one users folder. 

        /* It is possible to check the win32_computersystem PartOfDomain property to see if the
         * computer is joined to a domain, but this property is present in XP, with the assumption
         * that if it's not domain-joined it must be local.
         * Win2003 has an extra workgroup role which makes things too complicated.
         * We want this admin operation to run quickly and with certainty of the target.
         */

        private static DirectoryEntry users = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer");

        /// <summary>
        /// Both are null until InitAdd runs, and stay null if a lookup fails. AddUserToGroup then
        /// falls back to the SID-based API.
        /// </summary>
        private static DirectoryEntry UsersGroup, AdminGroup;

        /// <summary>
        /// Low bits describe impersonation of the standard (S) and admin (A) test accounts when
        /// tested from a process run as the Users-group account. The high bits describe the same
        /// test run in this process.
        /// </summary>
        [Flags]
        public enum ImpResult
        {
            SCanImpS = 0x1,
            SCanImpA = 0x2,
            ACanImpS = 0x4,
            ACanImpA = 0x8
        };

        /// <summary>
        /// Well-known built-in SIDs for the local Administrators and Users groups.
        /// </summary>
        public const string adminGroupSID = "S-1-5-32-544";
        public const string usersGroupSID = "S-1-5-32-545";

        /// <summary>
        /// When AddUser is going to happen, call this once to initialize group references.
        /// </summary>
        public static void InitAdd()
        {
            UsersGroup = GetGroup(usersGroupSID);
            AdminGroup = GetGroup(adminGroupSID);
        }

        /// <summary>
        /// Looks up a group by SID rather than by name, so localized group names still resolve. Any
        /// failure yields null.
        /// </summary>
        private static DirectoryEntry GetGroup(string groupSID)
        {
            try
            {
                var name = new SecurityIdentifier(groupSID).Translate(typeof(NTAccount)).ToString();
                var split = name.Split(new char[] { '\\' });
                // Keeps the part after the last backslash. For example "BUILTIN\Users" becomes
                // "Users", and a name without a backslash is kept whole.
                name = split[split.Length - 1];
                return users.Children.Find(name, "group");
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Account operations.
        /// </summary>
        public static bool DoesAccountExist(AccountData account)
        {
            DirectoryEntry user;
            return FindAccount(out user, account.Name);
        }

        /// <summary>
        /// Existence is tested by the exception from Children.Find. Any exception counts as "not
        /// found".
        /// </summary>
        private static bool FindAccount(out DirectoryEntry user, string name)
        {
            user = null;
            try
            {
                user = users.Children.Find(name, "user");
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the account or reuses an existing one, then sets its names, flags and password,
        /// and commits. Newly created accounts are hidden from the logon screen, and reused ones
        /// lose their Users and Administrators memberships.
        /// </summary>
        public static void AddAccount(AccountData account, StringBuilder output)
        {
            DirectoryEntry user;
            account.previouslyExisted = FindAccount(out user, account.Name);
            if (!account.previouslyExisted)
            {
                user = users.Children.Add(account.Name, "user");
            }
            else
                output.Append("User account exists; attempting to normalize... ");

            // Stored so that DetermineBestGroup and SetUserGroup can later add this entry to a
            // group.
            account.userEntry = user;

            user.Properties["FullName"].Value = account.FullName;
            user.Properties["Description"].Value = account.Description;

            // The flags value is assigned outright in both branches, so any flags already on a
            // reused account are replaced rather than combined.
            if (user.Properties["UserFlags"].Count == 0)
            {
                user.Properties["UserFlags"].Add(0x10040);
            }
            else
            {
                user.Properties["UserFlags"][0] = 0x10040;
            }

            // The password is set before CommitChanges, so a new account is saved together with
            // its password.
            user.Invoke("SetPassword", new object[] { account.GUID });
            user.CommitChanges();

            // Add the account to the hidden user list. This will prevent the account from appearing
            // at the login screen. More info at:
            // http://support.microsoft.com/kb/270155
            if (!account.previouslyExisted)
            {
                const string keyName = keyNameWinlogon + @"\SpecialAccounts\UserList";
                Registry64.SetValue(keyName, account.Name, 0u, RegistryValueKind.DWord);
            }

            if (account.previouslyExisted)
            {
                // Memberships are cleared with failures ignored, for example when the account is
                // not a member or the group reference is null. DetermineBestGroup then chooses the
                // group again.
                RemoveUserFromGroup(AdminGroup, account.userEntry.Path.ToString(), true);
                RemoveUserFromGroup(UsersGroup, account.userEntry.Path.ToString(), true);
            }
        }

        /// <summary>
        /// Uses the resolved DirectoryEntry group when there is one, and otherwise the
        /// AccountManagement overload keyed by SID.
        /// </summary>
        private static void AddUserToGroup(string userName, DirectoryEntry user, DirectoryEntry group,
            string groupSID)
        {
            try
            {
                if (group != null)
                {
                    group.Invoke("Add", new object[] { user.Path.ToString() });
                }
                else
                {
                    AddUserToGroup(userName, groupSID);
                }
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                // Only one specific COM error from the Add call is tolerated. Every other
                // invocation error is rethrown.
                if (ex.InnerException == null ||
                    ex.InnerException.GetType() != typeof(System.Runtime.InteropServices.COMException) ||
                    ((System.Runtime.InteropServices.COMException)ex.InnerException).ErrorCode != -2147023518)
                {
                    throw ex;
                }
            }
        }

        // AddUserToGroup overload that uses new security API rather than LocalGroup API.
        private static void AddUserToGroup(string userName, string groupSID)
        {
            using (var ctx = new System.DirectoryServices.AccountManagement.PrincipalContext(
            System.DirectoryServices.AccountManagement.ContextType.Machine, System.Environment.MachineName))
            {
                // The group is found by SID, so its local name does not matter. The member is
                // added by account name.
                var group = System.DirectoryServices.AccountManagement.GroupPrincipal.FindByIdentity(ctx,
                    System.DirectoryServices.AccountManagement.IdentityType.Sid, groupSID);
                group.Members.Add(ctx, System.DirectoryServices.AccountManagement.IdentityType.Name, userName);
                group.Save();
            }
        }

        /// <summary>
        /// Returns false instead of throwing when ignoreFail is set. Because the catch is untyped,
        /// a null group also just returns false.
        /// </summary>
        private static bool RemoveUserFromGroup(DirectoryEntry group, string userPath, bool ignoreFail = true)
        {
            try
            {
                group.Invoke("Remove", new object[] { userPath });
            }
            catch
            {
                if (!ignoreFail)
                    throw;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the account and then its hidden-user list entry. The one COM error code handled
        /// here ends the call with "User not found." and leaves the registry untouched.
        /// </summary>
        public static void RemoveAccount(AccountData account, StringBuilder output)
        {
            DirectoryEntry user;
            try
            {
                user = users.Children.Find(account.Name, "user");
                users.Children.Remove(user);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                if (ex.ErrorCode == -2147022675)
                {
                    output.Append("User not found.");
                    return;
                }
                throw;
            }

            const string keyName = keyNameWinlogon + @"\SpecialAccounts";
            const string userList = "UserList";
            Registry64.DeleteValue(keyName, userList, account.Name);
        }

        /// <summary>
        /// Adds to Administrators when admin is true, and to Users otherwise. account.userEntry
        /// must already be set by AddAccount.
        /// </summary>
        static void SetUserGroup(AccountData account, bool admin)
        {
            if (admin)
                AddUserToGroup(account.Name, account.userEntry, AdminGroup, adminGroupSID);
            else
                AddUserToGroup(account.Name, account.userEntry, UsersGroup, usersGroupSID);
        }

        // In Win Vista, 7, 8, the ability to impersonate exists on a boundary of 'local' and 'remote' users,
        // that is, users who are subject to UAC restrictions versus those who are not. Whereas UAC-bound
        // admin users can impersonate standard user tokens and run as unrestricted users, running off of
        // those tokens, unrestricted users cannot impersonate restricted users.
        // To work around the problem, we can pass in the correct boundary info to this function after the
        // installer is certain BTSU and Maestro accounts were added to the Users group or not.
        public static ImpResult DetermineBestGroup(StringBuilder output)
        {
            // Scratch folder for the test file. The finally block deletes it recursively.
            string dir = Environment.ExpandEnvironmentVariables(@"%ProgramData%") + @"\BTtest";
            try
            {
                // BTSU is preferred when it was added in this run. Otherwise Maestro is used,
                // since the AddUsersToGroup job exists only when at least one of them was
                // requested.
                AccountData trueUser = BTSU.userEntry != null ? BTSU : Maestro;

                // Setup:
                SetUserGroup(TestUserS, false);
                // Test setup puts the S test account in Users, the A test account in
                // Administrators, and the real account in Users, so the child process runs as a
                // Users-group member.
                SetUserGroup(TestUserA, true);
                SetUserGroup(trueUser, false);

                // The folder is created for the two test accounts before the file is written into
                // it.
                RegisterOperations.FileUtil.MakeFolder(dir, TestUserS, TestUserA);
                string file = dir + @"\test";
                File.WriteAllText(file, "test");

                int result = 0;
                // The child's exit code fills bits 0 and 1. If launching it throws, those bits
                // stay 0.
                try { result = LaunchTestProcess(trueUser, file); }
                catch { }       // IF this fails, don't proceed because the next one probably will, and may be exercising privileged code.

                // This process's own test fills bits 2 and 3. For example, a child result of 1 and
                // a local result of 3 give 1 | 12 = 13.
                result |= PerformImpersonationTest(file) << 2;

                // With 13, passS holds because 13 & 5 == 5. passA fails because 13 & 10 == 8, and
                // canImpersonate holds because the 8 bit is set.
                ImpResult impResult = (ImpResult)result;
                output.AppendFormat("Impersonation allows ({0}) user types. ", impResult);

                var goodS = ImpResult.SCanImpS | ImpResult.ACanImpS;    // 0x5
                var goodA = ImpResult.SCanImpA | ImpResult.ACanImpA;

                bool passS = (impResult & goodS) == goodS;
                bool passA = (impResult & goodA) == goodA;
                bool canImpersonate = (impResult & ImpResult.ACanImpA) != 0;

                // Throws only when none of the three checks holds, and the finally block still
                // cleans up.
                if (!(passS || passA || canImpersonate))
                    throw new Exception("Unable to workaround impersonation group problem.");

                // If standard impersonation does not pass from both sides, the real account moves
                // from Users to Administrators.
                if (!passS)
                {
                    RemoveUserFromGroup(UsersGroup, trueUser.userEntry.Path.ToString(), true);
                    SetUserGroup(trueUser, true);
                }
                // When Maestro was added alongside BTSU, it gets the same group decision as BTSU.
                if (trueUser != Maestro && Maestro.userEntry != null)
                    SetUserGroup(Maestro, !passS);

                return impResult;
            }
            finally
            {
                // Remove our contrived accounts.
                var ignore = new StringBuilder();
                RemoveAccount(TestUserS, ignore);
                RemoveAccount(TestUserA, ignore);

                // Runs after the test accounts are removed, whether the test passed or threw.
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Launches a process that tests impersonation of the supplied accounts.
        /// </summary>
        private static int LaunchTestProcess(AccountData acct, string path)
        {
            // A null account runs the test in-process, without a child.
            if (acct == null)
                return PerformImpersonationTest(path);

            string exe = "Register.exe";
            // Produces "t TestImpersonation <path>", the only form Main accepts in test mode.
            string args = string.Format(@"t {0} {1}", Program.Operation.TestImpersonation.ToString(), path);

            var psi = new ProcessStartInfo(exe, args);
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = false;
            psi.CreateNoWindow = true;
            // The credentials are the account's name and its GUID field, on the local machine as
            // the domain. Supplying UserName requires UseShellExecute to be false, which is set
            // below.
            psi.UserName = acct.Name;
            psi.Password = new SecureString();
            foreach (var c in acct.GUID)
                psi.Password.AppendChar(c);
            psi.Domain = Environment.MachineName;
            psi.UseShellExecute = false;

            // Blocks until the child exits, and its exit code is the bitfield from
            // PerformImpersonationTest.
            var proc = Process.Start(psi);
            proc.WaitForExit();
            return proc.ExitCode;
        }

        /// <summary>
        /// When a console process is started with CreateProcessWithLogonW, it does not exist in the
        /// winsta0\default desktop. This causes parts of impersonation to fail with access denied.
        /// When started with CreateSuspendedProcess + CreateRemoteThread, it exists in winsta0\default.
        /// The CPWL method should be preferred, but since its a console app that gets spawned, we
        /// take a special command-line and run the exe directly in exit-code test-only mode.
        /// </summary>
        /// <returns>A bitfield denoting which user types ImpersonateLoggedOnUser works for.</returns>
        public static int PerformImpersonationTest(string path)
        {
            // Bit 1 is set if the S test account works and bit 2 if the A account works, so the
            // result ranges from 0 to 3.
            int ret = ProtectedUserAccountUtility.IsAccountWorking(TestUserS.Name, TestUserS.GUID, path) ? 1 : 0;
            ret |= ProtectedUserAccountUtility.IsAccountWorking(TestUserA.Name, TestUserA.GUID, path) ? 2 : 0;

            return ret;
        }
    }

    /// <summary>
    /// Registers or unregisters a property schema file after replacing its %ID% tokens with
    /// localized strings. The localized copy is written to a temporary file, passed to the schema
    /// API, and then deleted.
    /// </summary>
    class PropertyOperations
    {
        /// <summary>
        /// The return value of both native calls is ignored, so a failed schema operation does not
        /// fail the job.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Propsys.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        static extern long PSRegisterPropertySchema(string path);

        [System.Runtime.InteropServices.DllImport("Propsys.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        static extern long PSUnregisterPropertySchema(string path);

        /// <summary>
        /// An empty or null path, or an empty file, produces an empty temp path. The native call
        /// then gets an empty string and nothing is deleted.
        /// </summary>
        public static void RegisterProperties(string file)
        {
            var temp = CreateTempFile(file);

            PSRegisterPropertySchema(temp);

            DeleteFile(temp);
        }

        public static void UnregisterProperties(string file)
        {
            var temp = CreateTempFile(file);

            PSUnregisterPropertySchema(temp);

            DeleteFile(temp);
        }

        /// <summary>
        /// Reads all lines, localizes them in place, and writes them to a temp path. Returns that
        /// path, or an empty string when there is nothing to write.
        /// </summary>
        private static string CreateTempFile(string file)
        {
            if (string.IsNullOrEmpty(file))
                return string.Empty;

            var lines = System.IO.File.ReadAllLines(file);
            if (lines.Length == 0)
                return string.Empty;

            Replace(lines);

            // The name comes from GetTempFileName, and its ".tmp" part is swapped for ".propdesc"
            // before the lines are written.
            var temp = System.IO.Path.GetTempFileName();
            // This is important to be a unique extension during propsys operations.
            // Confusing the two results in undefined behavior.
            temp = temp.Replace(".tmp", ".propdesc");

            System.IO.File.WriteAllLines(temp, lines);

            return temp;
        }

        private static void DeleteFile(string file)
        {
            if (string.IsNullOrEmpty(file))
                return;

            System.IO.File.Delete(file);
        }

        /// <summary>
        /// Loaded lazily on the first GetString call and then reused for all later lookups.
        /// </summary>
        private static System.Resources.ResourceManager _resourceManager;

        // Insert actual strings supported by current language.
        private static string GetString(string resourceID)
        {
            // An empty id returns null, so the token is left unchanged.
            if (string.IsNullOrEmpty(resourceID))
            {
                return null;
            }

            if (_resourceManager == null)
            {
                // The resource assembly is loaded by file name, so it must be found in the current
                // load context.
                var loadedAsm = System.Reflection.Assembly.LoadFrom("BtSystem.Strings.dll");
                _resourceManager = new System.Resources.ResourceManager("Seagull.BtSystem.BtStringResources.BtStrings", loadedAsm);
            }

            try
            {
                // Any lookup exception yields null. A missing resource also yields null, and the
                // caller then keeps the original token.
                return _resourceManager.GetString(resourceID);
            }
            catch (System.Exception)
            {

            }
            return null;
        }

        private static string Replace(string line)
        {
            // Matches word characters between percent signs. For example, in
            // "<name>%Title%</name>" the match "%Title%" is trimmed to "Title" and looked up. "%%"
            // does not match.
            const string matchPattern = @"%[\w\d]+%";
            var matches = System.Text.RegularExpressions.Regex.Matches(line, matchPattern);
            string result = line;
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                var value = GetString(match.Value.Trim(new char[] { '%' }));
                // Replace swaps every copy of the token in the line, so a repeated token is
                // already gone when its later match comes around.
                if (value != null)
                    result = result.Replace(match.Value, value);
            }
            return result;
        }

        /// <summary>
        /// Rewrites each element of the array in place, which the caller then writes to the temp
        /// file.
        /// </summary>
        private static void Replace(string[] fileContents)
        {
            for (int i = 0; i < fileContents.Length; i++)
            {
                fileContents[i] = Replace(fileContents[i]);
            }
        }
    }
}
