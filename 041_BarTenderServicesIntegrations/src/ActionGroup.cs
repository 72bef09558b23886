/*
 * Makes a group of integration actions that is itself an action: it holds child actions in order,
 * sets each added child's Parent to itself, and runs the children one after the other or all at
 * once, once or LoopIterations times. OnRun merges the group's variables into the run context,
 * RunIterations decides how many passes there are, and RunIteration runs one pass, turning goto
 * and loop-control exceptions into jumps, restarts or breaks. Subclasses change the looping by
 * overriding RunIterations and IsLoop, and extend the XML form through the four virtual hooks that
 * WriteXml and ReadXml call. WriteXml leaves out most attributes that hold their default value,
 * and ReadXml assigns the default for any attribute that is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.CodeContracts;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations
{
    [Serializable]
    [XmlRoot("ActionGroup")]
    public class ActionGroup : IntegrationAction, IXmlSerializable, IEnumerable<IntegrationAction>
    {
        /// <summary>
        /// The defaults are set in InitializeProperties_ActionGroup, which can also be called on an
        /// existing group; calling it replaces Actions with a new empty list.
        /// </summary>
        public ActionGroup()
        {
            InitializeProperties_ActionGroup();
        }

        /// <summary>
        /// Sequential running, one iteration and an empty child list are also the values ReadXml
        /// assigns when the matching attributes or elements are absent.
        /// </summary>
        public void InitializeProperties_ActionGroup()
        {
            RunMethod = ActionGroupRunMethod.Sequential;
            LoopIterations = 1;
            Actions = new List<IntegrationAction>();
        }

        /// <summary>
        /// Element names of the group's XML children; ReadXml switches on the same constants that
        /// WriteXml writes, so both sides change together.
        /// </summary>
        const string TagActions = "Actions";
        const string TagVariables = "Variables";
        const string TagDescription = "Description";
        const string TagCredentials = "Credentials";
        const string TagConditionExpression = "ConditionExpression";

        // Root Actions Group properties.
        public const string RootActionGroupCultureInvariantName = "Actions";

        /// <summary>
        /// WriteXml writes this attribute even for Sequential; ReadXml takes Sequential when it is
        /// missing or empty, and Enum.Parse throws on a name it does not know.
        /// </summary>
        [DefaultValue(ActionGroupRunMethod.Sequential)]
        [XmlAttribute]
        public ActionGroupRunMethod RunMethod { get; set; }

        /// <summary>
        /// Values below 1 still give one pass, because RunIterations uses Math.Max(1, ...), and
        /// only values above 1 make a plain group a loop and are written to XML. Example: 0 or -3
        /// run the children once; 3 runs them three times.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(1)]
        public int LoopIterations { get; set; }

        /// <summary>
        /// The ordered children. Add and Remove also set or clear each child's Parent; edits made
        /// directly to this list do not.
        /// </summary>
        [XmlArray(TagActions)]
        public List<IntegrationAction> Actions { get; set; }

        [XmlIgnore]
        public int Count
        {
            // Reads straight from the Actions list, so it reflects direct edits of that list.
            get { return Actions.Count; }
        }

        /// <summary>
        /// Enumerates the child actions (foreach over the group).
        /// </summary>
        public IEnumerator<IntegrationAction> GetEnumerator()
        {
            return Actions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the child action at the index.
        /// </summary>
        public IntegrationAction this[int index]
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException from the list; there
            // is no setter, so a child is replaced through Actions.
            get { return Actions[index]; }
        }

        /// <summary>
        /// Adds the action as the last child; the group becomes its parent.
        /// </summary>
        public void Add(IntegrationAction action)
        {
            // -1 selects the append case of the two-argument overload.
            Add(action, -1);
        }

        /// <summary>
        /// Inserts the action as a child at the index (at the end when the index is negative or past
        /// the end); the group becomes its parent.
        /// </summary>
        public void Add(IntegrationAction action, int index)
        {
            // Example with 3 children: index 1 inserts before the second child, while index 3, 7
            // or -1 appends at position 3. CanAcceptNewChild is not called here; callers that need
            // the loop and integration checks call it first.
            Actions.Insert(index < 0 || index > Actions.Count ? Actions.Count : index, action);
            action.Parent = this;
        }

        /// <summary>
        /// Removes the child action; false when it is not a child of the group.
        /// </summary>
        public bool Remove(IntegrationAction action)
        {
            // List.Remove takes out only the first occurrence, found by Equals.
            if (!Actions.Remove(action))
            {
                return false;
            }

            // Parent is cleared only while it still points at this group, so an action whose
            // Parent already points at another group keeps that link.
            if (action.Parent == this)
            {
                action.Parent = null;
            }
            return true;
        }

        /// <summary>
        /// Whether the group may take the action as a child: not an integration, and neither the group
        /// itself nor a group holding it (that would make a loop).
        /// </summary>
        public virtual bool CanAcceptNewChild(IntegrationAction action)
        {
            // A null action, or any Integration including its subclasses, is refused.
            if (action == null || action is Integration)
            {
                return false;
            }

            // Walks up from this group through the Parent links to the root. Meeting the action
            // means it is this group or an ancestor, and adding it would put a group inside
            // itself. Example: with root > A > B, B.CanAcceptNewChild(A) meets A on the second
            // step and returns false.
            for (IntegrationAction node = this; node != null; node = node.Parent)
            {
                if (node == action)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Calls the visitor for the group and for every action within it, depth first.
        /// </summary>
        public void ForEach(Action<IntegrationAction> visitor)
        {
            // SelfAndDescendants yields the group first, so the visitor sees the group before any
            // child.
            foreach (IntegrationAction action in SelfAndDescendants())
            {
                visitor(action);
            }
        }

        /// <summary>
        /// The variables all the actions within the group set (with those they hold themselves), each
        /// name once, in the order of the actions.
        /// </summary>
        public List<VariableInfo> GetAllActionsOutputVariableInfoList()
        {
            var list = new List<VariableInfo>();
            // Skip(1) leaves out the group itself, so only the output variables of its descendants
            // are gathered.
            foreach (IntegrationAction action in SelfAndDescendants().Skip(1))
            {
                VariableInfo.AddNew(list, action.GetOutputVariableInfoList(true));
            }
            return list;
        }

        #region Run

        /// <summary>
        /// Counts the passes of the last run that reached their end or a continue. A pass ended by
        /// a break, by a failure, or by a goto whose target is outside this group is not counted.
        /// </summary>
        [NonSerialized]
        private int _loopIterationsCompleted;

        /// <summary>
        /// Adds the group's variables to the context, then runs the child actions: those of a plain group
        /// LoopIterations times, one after the other or all at once by RunMethod (loops and select cases
        /// run them their own way, <see cref="RunIterations"/>). A child that fails ends the group unless
        /// the child ignores errors. A stop ends the root action group, which fails when the stop reports
        /// an error.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            // Merged once per run, before the first pass, so every child in every pass can read
            // the group's variables.
            context.Variables.MergeFrom(Private_VariableDictionary);
            // Reset here so that the response describes only this run.
            _loopIterationsCompleted = 0;

            // Only the root action group catches flow control here. In any other group a stop,
            // break or goto travels up to the groups above it.
            try
            {
                RunIterations(context, token);
            }
            catch (FlowControlException flow) when (IsRootActionGroup)
            {
                // A goto that climbs to the root was not caught by any group on the way, because
                // none of them had its target as a child or was the target, so the target cannot
                // be reached from where the goto was raised.
                if (flow is GotoException)
                {
                    throw new InvalidOperationException(string.Format("{0}: {1} cannot be reached.", flow.Origin.Name, ((GotoException)flow).Target.Name));
                }

                // A stop without an error message ends the run quietly: the exception is swallowed
                // and the root group ends as if its children had finished.
                if (flow.ErrorMessage != null)
                {
                    throw new ChildActionFailedException(flow.ErrorMessage);
                }
            }
        }

        /// <summary>
        /// Runs the child actions LoopIterations times (at least once), until a break ends the loop.
        /// </summary>
        protected virtual void RunIterations(ActionContext context, CancellationToken token)
        {
            // A false result from RunIteration means a break, which ends the loop before
            // LoopIterations passes.
            for (int iteration = 0; iteration < Math.Max(1, LoopIterations); iteration++)
            {
                if (!RunIteration(context, token))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Gets whether the group is a loop, which a break or continue within it ends or goes on with.
        /// </summary>
        internal virtual bool IsLoop
        {
            // A plain group counts as a loop only with more than one iteration. A break or
            // continue inside a single-pass group is therefore not caught by that group and
            // travels on to the enclosing loop.
            get { return LoopIterations > 1; }
        }

        /// <summary>
        /// Runs the child actions once (one iteration of a loop); false when a break ends the loop. A go
        /// to one of the child actions goes on from it; a go to the group starts it again.
        /// </summary>
        protected bool RunIteration(ActionContext context, CancellationToken token)
        {
            try
            {
                if (RunMethod == ActionGroupRunMethod.Parallel)
                {
                    // In parallel mode all children run at once, and Parallel.ForEach returns only
                    // when every one has finished. An exception from any child comes back wrapped
                    // in an AggregateException, which the catch below does not take.
                    Parallel.ForEach(Actions, action => action.Execute(context, token));
                }

                // In parallel mode this loop runs nothing and only checks each child's outcome
                // afterwards. In sequential mode it runs each child and checks it straight away.
                for (int index = 0; index < Actions.Count; index++)
                {
                    IntegrationAction action = Actions[index];
                    if (RunMethod == ActionGroupRunMethod.Sequential)
                    {
                        try
                        {
                            action.Execute(context, token);
                        }
                        catch (GotoException jump) when (jump.Target == this || Actions.Contains(jump.Target))
                        {
                            // The index is set one before the target because the for loop's
                            // increment runs after continue. Example: a target at position 2 gives
                            // index 1, so the next step runs Actions[2]; a goto to the group
                            // itself gives -1 and restarts at Actions[0]. The status check is
                            // skipped for the action that raised the goto.
                            index = jump.Target == this ? -1 : Actions.IndexOf(jump.Target) - 1;
                            continue;
                        }
                    }

                    // Cancellation is checked after each child, so a cancelled run stops before
                    // the next child starts.
                    token.ThrowIfCancellationRequested();
                    // A faulted child whose IgnoreErrors is false ends the pass and the group; the
                    // exception carries the child's last error message up to the parent groups.
                    if (action.Status == IntegrationActionStatus.Faulted && !action.IgnoreErrors)
                    {
                        throw new ChildActionFailedException(action.LastErrorMessage);
                    }
                }
            }
            catch (LoopControlException loop) when (IsLoop)
            {
                // A continue ends this pass early but still counts it as completed; a break
                // returns false so that the caller stops iterating.
                if (loop.IsBreak)
                {
                    return false;
                }
            }

            _loopIterationsCompleted++;
            return true;
        }

        /// <summary>
        /// Every child is checked.
        /// </summary>
        internal override void Validate()
        {
            // The base checks run first; then each direct child validates itself, and a child
            // group validates its own children in the same way.
            base.Validate();
            foreach (IntegrationAction action in Actions)
            {
                action.Validate();
            }
        }

        /// <summary>
        /// The response of the last run, with the responses of the child actions.
        /// </summary>
        internal override ActionResponse CreateResponse()
        {
            var response = new ActionGroupResponse();
            FillGroupResponse(response);
            return response;
        }

        /// <summary>
        /// Writes the outcome of the last run and the responses of the child actions into a response.
        /// </summary>
        internal void FillGroupResponse(ActionGroupResponse response)
        {
            // FillResponse writes the part common to all actions; the group then adds its run
            // method, the passes counted in _loopIterationsCompleted, and one response per child
            // in child order.
            FillResponse(response);
            response.RunMethod = RunMethod;
            response.LoopIterationsCompleted = _loopIterationsCompleted;
            response.ActionResponses = new List<ActionResponse>();
            foreach (IntegrationAction action in Actions)
            {
                // Each child builds its own response, so a child group nests its children's
                // responses in the same way.
                response.ActionResponses.Add(action.CreateResponse());
            }
        }

        #endregion

        /// <summary>
        /// No schema is provided; null is the usual IXmlSerializable answer.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            // The name is left out when it is empty or equal to the Actions tag, the invariant
            // name of the root group. Example: a group named "Actions" is written without a Name
            // and reads back with an empty name.
            if (!String.IsNullOrEmpty(Name) && Name != TagActions)
            {
                writer.WriteAttributeString("Name", Name);
            }
            // An empty GUID is not written, and ReadXml then gives the group a new one, so the ID
            // differs on each load.
            if (GUID != Guid.Empty)
            {
                writer.WriteAttributeString("ID", GUID.ToString());
            }
            writer.WriteAttributeString("RunMethod", RunMethod.ToString());
            // ReadXml assumes 1 when this attribute is missing, so 0 or a negative count is not
            // written and comes back as 1, which runs the same single pass.
            if (LoopIterations > 1)
            {
                writer.WriteAttributeString("LoopIterations", LoopIterations.ToString());
            }
            // Each attribute from here on is written only when it differs from the value ReadXml
            // assigns when the attribute is absent: MessagingEnabled true, MinimumMessageLevel
            // Error, RunType Always, and false for the three flags.
            if (!MessagingEnabled)
            {
                writer.WriteAttributeString("MessagingEnabled", "false");
            }
            if (MinimumMessageLevel != ActionMessageLevel.Error)
            {
                writer.WriteAttributeString("MinimumMessageLevel", MinimumMessageLevel.ToString());
            }
            if (RunType != ActionRunType.Always)
            {
                // Get the enum name's XmlEnumAttribute.
                string runType = RunType.ToString();
                try
                {
                    // When the enum field carries an XmlEnum attribute with a non-empty Name, that
                    // name replaces the enum's own name. A field without the attribute makes [0]
                    // throw, and the empty catch then keeps the plain name.
                    var attr = (XmlEnumAttribute) typeof (ActionRunType).GetField(Enum.GetName(typeof (ActionRunType), RunType)).GetCustomAttributes(typeof (XmlEnumAttribute), false)[0];
                    if (!string.IsNullOrEmpty(attr.Name))
                    {
                        runType = attr.Name;
                    }
                }
                catch {}

                writer.WriteAttributeString("RunType", runType);
            }
            if (IgnoreErrors)
            {
                writer.WriteAttributeString("IgnoreErrors", "true");                
            }
            if (ReturnVariablesInResponse)
            {
                writer.WriteAttributeString("ReturnVariablesInResponse", "true");
            }
            if (ShowStackTraceOnError)
            {
                writer.WriteAttributeString("ShowStackTraceOnError", "true");
            }
            // Timeout.Infinite is the value ReadXml assigns when the attribute is absent.
            if (Timeout != System.Threading.Timeout.Infinite)
            {
                writer.WriteAttributeString("Timeout", Timeout.ToString());
            }

            // Derived classes write their attributes in this hook, before the first child element,
            // because XmlWriter does not accept an attribute after element content.
            OnSerializeWriteDerivedXmlAttributes(writer);

            // Serialize Credentials
            if (Credentials.IsValid())
            {
                // Written under the Credentials tag, which ReadXml reads back with
                // Serializer.ReadObjectRoot.
                Serializer.WriteObject(writer, Credentials, TagCredentials);
            }

            // Write Description
            if (!string.IsNullOrEmpty(Description))
            {
                writer.WriteElementString(TagDescription, Description);
            }

            // Write all child actions.
            if (Actions.Count > 0)
            {
                // All children go into one Actions element; ReadXml takes the element name of each
                // child as its type name.
                writer.WriteStartElement(TagActions);
                foreach (IntegrationAction action in Actions)
                {
                    Serializer.WriteObject(writer, action);
                }
                writer.WriteEndElement();
            }

            // Write Variables
            if (Private_VariableDictionary.Dictionary.Count > 0)
            {
                Serializer.WriteObject(writer, Private_VariableDictionary, TagVariables);
            }

            // WriteMore lets a derived class add elements after Variables and before
            // ConditionExpression; ReadXml hands every unknown element to ReadMore, wherever it
            // appears.
            WriteMore(writer);

            //Condition
            if (RunType == ActionRunType.UseSingleLineCondition || RunType == ActionRunType.UseMultiLineCondition)
            {
                // The condition is written only for the two condition run types, so a condition
                // held while RunType is Always does not reach the XML.
                if (ConditionExpression != null)
                {
                    Serializer.WriteObject(writer, ConditionExpression, TagConditionExpression);

                }
            }
        }

        public void ReadXml(XmlReader reader)
        {
            // The name of the element being read, which may be a subclass's tag, is what the loop
            // below waits for as the group's end element.
            string readerName = reader.Name;

            reader.MoveToContent();

            // Read Name and GUID attributes.
            Name = reader.GetAttribute("Name");
            if (Name == null)
            {
                Name = string.Empty;
            }
            // A missing or unparsable ID becomes a new GUID, because ReadGuidAttribute falls back
            // to its default in both cases.
            GUID = ReadGuidAttribute(reader, "ID", Guid.NewGuid());

            // Read RunMethod attribute.
            string runMethodString = reader.GetAttribute("RunMethod");
            if (string.IsNullOrEmpty(runMethodString))
            {
                RunMethod = ActionGroupRunMethod.Sequential;
            }
            else
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for an unknown
                // name, which ends the read.
                RunMethod = (ActionGroupRunMethod) Enum.Parse(typeof (ActionGroupRunMethod), runMethodString);
            }

            LoopIterations = ReadIntegerAttribute(reader, "LoopIterations", 1);

            MessagingEnabled = ReadBooleanAttribute(reader, "MessagingEnabled", true);

            // Read RunType.
            string runTypeString = reader.GetAttribute("RunType");
            // Two alternative names map to the condition run types. Any other unknown text falls
            // back to Always instead of failing, unlike RunMethod and MinimumMessageLevel.
            switch (runTypeString)
            {
                case null:
                    RunType = ActionRunType.Always;
                    break;
                case "UseConditionVariable":
                    RunType = ActionRunType.UseSingleLineCondition;
                    break;
                case "UseConditionExpression":
                    RunType = ActionRunType.UseMultiLineCondition;
                    break;
                default:
                    try
                    {
                        RunType = (ActionRunType) Enum.Parse(typeof (ActionRunType), runTypeString);
                    }
                    catch
                    {
                        RunType = ActionRunType.Always;
                    }
                    break;

            }

            IgnoreErrors = ReadBooleanAttribute(reader, "IgnoreErrors", false);
            ReturnVariablesInResponse = ReadBooleanAttribute(reader, "ReturnVariablesInResponse", false);
            ShowStackTraceOnError = ReadBooleanAttribute(reader, "ShowStackTraceOnError", false);
            Timeout = ReadIntegerAttribute(reader, "Timeout", System.Threading.Timeout.Infinite);

            // Read MinimumMessageLevel.
            string minLevelString = reader.GetAttribute("MinimumMessageLevel");
            if (string.IsNullOrEmpty(minLevelString))
            {
                MinimumMessageLevel = ActionMessageLevel.Error;
            }
            else
            {
                MinimumMessageLevel = (ActionMessageLevel) Enum.Parse(typeof (ActionMessageLevel), minLevelString);
            }

            // Subclasses read their attributes here, while the reader is still on the start
            // element; after the Read below, the attributes are no longer available.
            OnSerializeReadDerivedXmlAttributes(reader);

            // Check if reader is at an empty ActionGroup node.
            if (reader.IsEmptyElement)
            {
                reader.Read(); // Move past node.
                return;
            }

            reader.Read();
            // Load Actions until ActionGroup node is closed.
            while (!reader.EOF)
            {
                // The loop stops at the end tag that has the group's own name and steps past it,
                // leaving the caller's reader on the next node. A nested child of the same type is
                // consumed whole by ReadOuterXml in AddDeserializedAction, so its end tag never
                // reaches this check.
                if (reader.Name == readerName && reader.NodeType == XmlNodeType.EndElement)
                {
                    // Move past ActionGroup end element.
                    reader.Read();
                    break;
                }

                switch (reader.Name)
                {
                    case TagActions:
                        reader.Read(); // Move past Actions start element.
                        while (!reader.EOF)
                        {
                            if (reader.IsStartElement())
                            {
                                // Each start element inside Actions is one child. Its element name
                                // is looked up as a type in the assembly's root namespace, then in
                                // its Actions, Integrations and Triggers namespaces, then through
                                // Serializer.FindType.
                                string type = reader.Name;
                                string assemblyName = typeof (ActionGroup).Assembly.GetName().Name;
                                // Type.GetType with a name that has no assembly part searches only
                                // the calling assembly and mscorlib, so these tries find only
                                // types of this assembly; the namespace prefix used is the
                                // assembly's simple name.
                                Type actionType = Type.GetType(assemblyName + "." + type);
                                if (actionType == null)
                                {
                                    actionType = Type.GetType(assemblyName + ".Actions." + type);
                                }
                                if (actionType == null)
                                {
                                    actionType = Type.GetType(assemblyName + ".Integrations." + type);
                                }
                                if (actionType == null)
                                {
                                    actionType = Type.GetType(assemblyName + ".Triggers." + type);
                                }

                                if (actionType == null)
                                {
                                    actionType = Serializer.FindType(type);
                                }

                                if (actionType != null)
                                {
                                    AddDeserializedAction(actionType, reader);
                                }
                                else
                                {
                                    // An element whose type is not found ends the whole read with
                                    // an exception whose message holds the type name and the
                                    // element's XML.
                                    string outerXml = reader.ReadOuterXml();
                                    string message = string.Format(Resources.Msg_ActionTypeNotFound, type, outerXml);
                                    throw new InvalidOperationException(message);
                                }

                            }
                            else
                            {
                                // IsStartElement has already skipped whitespace, so this is the
                                // end of Actions; ReadEndElement consumes it and the inner loop
                                // ends.
                                if (reader.IsEmptyElement)
                                {
                                    break;
                                }
                                reader.ReadEndElement();
                                break;
                            }
                        }
                        break;

                    case TagVariables:
                        Private_VariableDictionary = Serializer.ReadObjectRoot<VariableDictionary>(reader, TagVariables);
                        break;

                    case TagDescription:
                        // ReadElementContentAsString consumes the Description element together
                        // with its end tag.
                        Description = reader.ReadElementContentAsString();
                        break;

                    case TagCredentials:
                        Credentials = Serializer.ReadObjectRoot<ActionCredentials>(reader, TagCredentials);
                        break;

                    case TagConditionExpression:
                        ConditionExpression = Serializer.ReadObjectRoot<ActionConditionExpression>(reader, TagConditionExpression);
                        break;

                    default:
                        // Elements that neither this class nor a subclass handles are skipped
                        // whole with ReadOuterXml, so content it does not know does not stop the
                        // load.
                        if (!ReadMore(reader))
                        {
                            reader.ReadOuterXml();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Called by ReadXml after the base attributes, while the reader is still on the group's
        /// start element; the base does nothing.
        /// </summary>
        protected virtual void OnSerializeReadDerivedXmlAttributes(XmlReader reader)
        {
        }

        /// <summary>
        /// Called by WriteXml after the base attributes and before any element, so only attributes
        /// may be written here.
        /// </summary>
        protected virtual void OnSerializeWriteDerivedXmlAttributes(XmlWriter writer)
        {
        }

        /// <summary>
        /// Returns true when it has consumed the current element; false makes ReadXml skip that
        /// element.
        /// </summary>
        protected virtual bool ReadMore(XmlReader reader)
        {
            return false;
        }

        /// <summary>
        /// Called after the Variables element and before ConditionExpression; the base writes
        /// nothing.
        /// </summary>
        protected virtual void WriteMore(XmlWriter writer)
        {
        }

        /// <summary>
        /// ReadOuterXml copies the child's element, nested children included, as text and moves the
        /// reader past it. The text is turned into an action by the generic
        /// IntegrationAction.FromXML for the type found, and Add makes this group its parent.
        /// </summary>
        private void AddDeserializedAction(Type type, XmlReader reader)
        {
            // ReadOuterXml alters things like xml space, disable those options before and
            // re-enable them after the parse
            var normalize = false;
            // These saved values are used only when the reader is an XmlTextReader; other readers
            // are used with their settings unchanged.
            var whitespace = WhitespaceHandling.All;
            var fileReader = reader as XmlTextReader;
            if (fileReader != null)
            {
                normalize = fileReader.Normalization;
                whitespace = fileReader.WhitespaceHandling;

                fileReader.Normalization = false;
                fileReader.WhitespaceHandling = WhitespaceHandling.All;
            }

            try
            {
                string outerXml = reader.ReadOuterXml();

                // equivalent to
                // T item = T.FromXML(outerXml);

                var deserializeMethod = typeof (IntegrationAction).GetMethod("FromXML");
                // The type is known only at run time, so the generic method is closed over it by
                // reflection; FromXML is static, so Invoke gets a null target.
                var deserializeMethodT = deserializeMethod.MakeGenericMethod(type);
                var methodArgs = new object[] {outerXml};
                var instance = deserializeMethodT.Invoke(null, methodArgs);

                var action = instance as IntegrationAction;
                // A result that is not an IntegrationAction is dropped without an error.
                if (action != null)
                {
                    Add(action);
                }
            }
            finally
            {
                // Restored in finally, so a child that fails to load still leaves the caller's
                // reader with its own settings.
                if (fileReader != null)
                {
                    fileReader.Normalization = normalize;
                    fileReader.WhitespaceHandling = whitespace;
                }
            }
        }

        /// <summary>
        /// A missing attribute, or text that bool.Parse rejects, gives the default; bool.Parse
        /// ignores case and surrounding whitespace. Example: "True" gives true, while "yes" gives
        /// the default.
        /// </summary>
        protected bool ReadBooleanAttribute(XmlReader reader, string name, bool defaultValue)
        {
            bool value = defaultValue;
            string stringValue = reader.GetAttribute(name);
            if (stringValue != null)
            {
                try
                {
                    value = bool.Parse(stringValue);
                }
                catch
                {
                    value = defaultValue;
                }
            }

            return value;
        }

        /// <summary>
        /// int.Parse uses the current culture. A missing attribute, text that is not a whole
        /// number, or a value outside Int32 gives the default. Example: "5" gives 5, while "5.0"
        /// gives the default.
        /// </summary>
        int ReadIntegerAttribute(XmlReader reader, string name, int defaultValue)
        {
            int value = defaultValue;
            string stringValue = reader.GetAttribute(name);
            if (stringValue != null)
            {
                try
                {
                    value = int.Parse(stringValue);
                }
                catch
                {
                    value = defaultValue;
                }
            }

            return value;
        }

        /// <summary>
        /// Guid.Parse accepts the standard formats, with or without hyphens or braces; anything
        /// else gives the default.
        /// </summary>
        Guid ReadGuidAttribute(XmlReader reader, string name, Guid defaultValue)
        {
            Guid value = defaultValue;
            string stringValue = reader.GetAttribute(name);
            if (stringValue != null)
            {
                try
                {
                    value = Guid.Parse(stringValue);
                }
                catch
                {
                    value = defaultValue;
                }
            }

            return value;
        }


    }
}
