/*
 * Builds an application definition step by step. The constructors choose which loggers receive
 * output. The Load methods parse flow text into a fresh AppDefinition for each load and merge its
 * flows into the shared _AppDefinition. AddPreparedStepInstance registers step objects the caller
 * has already created, and BuildApp runs a chain of build stages over the shared definition. Each
 * chain is formed by subscribing one stage's In_Input to the previous stage's Out_Output event and
 * then calling the first stage.
 */
using System;
using FENVINEX.DataTypes;
using FENVINEX.Logging;
using FENVINEX.Steps;
using FENVINEX.Flows;

namespace FENVINEX
{
    public class AppBuilder
    {
        /// <summary>
        /// Every load, every prepared instance and BuildApp work on this one instance, so state
        /// written by earlier calls is seen by later ones.
        /// </summary>
        public AppDefinition _AppDefinition;

        /// <summary>
        /// With no logger given, all three loggers keep the defaults set by the AppDefinition
        /// constructor.
        /// </summary>
        public AppBuilder()
        {
            _AppDefinition = new AppDefinition();
        }

        public AppBuilder(string logFileName, int logLevel) : this(new LogToFile(logFileName), logLevel)
        {
        }

        /// <summary>
        /// logLevel decides which loggers are replaced by the given one. Errors always go to it, a
        /// level of 1 adds basic messages, and 2 or more adds progress. For example, logLevel 0
        /// leaves BasicLogger and ProgressLogger at their defaults.
        /// </summary>
        public AppBuilder(ILogger logger, int logLevel)
        {
            _AppDefinition = new AppDefinition();

            _AppDefinition.ErrorLogger = logger;
            if (logLevel > 0)
                _AppDefinition.BasicLogger = logger;
            if (logLevel > 1)
                _AppDefinition.ProgressLogger = logger;
        }

        /// <summary>
        /// Level names for the logLevel argument of the constructors.
        /// </summary>
        public static class LogLevels
        {
            public const int All = 2;
        }

        public void LoadFlowsFromString(string text)
        {
            FDLTextConverter textConverter = new FDLTextConverter();
            FDLParseFlow parser = new FDLParseFlow();
            AppDefinition load = NewLoad();
            // The handler is attached before the converter is called, so the converter's output
            // reaches the parser during that same call.
            textConverter.Out_Output += parser.In_Input;
            textConverter.In_Input(load, text);
            // Merging happens only after the whole chain has returned, so none of this text's
            // flows are in _AppDefinition while parsing runs.
            AddLoadedFlows(load);
        }

        public void LoadFlowsFromFile(string pathFileName)
        {
            FDLFileLoader fileLoader = new FDLFileLoader();
            FDLParseFlow parser = new FDLParseFlow();
            AppDefinition load = NewLoad();
            // The steps run in the same order as in LoadFlowsFromString, with the file loader as
            // the first stage.
            fileLoader.Out_Output += parser.In_Input;
            fileLoader.In_Input(load, pathFileName);
            AddLoadedFlows(load);
        }

        /// <summary>
        /// Each load is parsed on its own definition, since the parsers scan the line ranges of
        /// every flow they hold against the newly loaded text. Loggers and parse errors are shared.
        /// </summary>
        private AppDefinition NewLoad()
        {
            AppDefinition load = new AppDefinition();
            load.ErrorLogger = _AppDefinition.ErrorLogger;
            load.BasicLogger = _AppDefinition.BasicLogger;
            load.ProgressLogger = _AppDefinition.ProgressLogger;
            // The same list object is assigned rather than a new one, so errors found while
            // parsing are added straight to _AppDefinition.ParseExceptions.
            load.ParseExceptions = _AppDefinition.ParseExceptions;
            return load;
        }

        /// <summary>
        /// As within one text, a flow whose name was loaded before is recorded as a parse error
        /// and not stored.
        /// </summary>
        private void AddLoadedFlows(AppDefinition load)
        {
            // FlowText is replaced rather than appended to, so after several loads it holds only
            // the lines of the most recent one.
            _AppDefinition.FlowText = load.FlowText;
            foreach (FDLFlowDefinition flow in load.FlowDefinitions.Values)
            {
                if (!_AppDefinition.FlowDefinitions.TryAdd(flow.Name, flow))
                {
                    FDLException exception = new FDLException("Flow definition with duplicate name found!", flow.Range.StartLine + 1, load.FlowText[flow.Range.StartLine]);
                    _AppDefinition.ParseExceptions.Add(exception);
                    _AppDefinition.ErrorLogger.LogError(exception.ToString());
                }
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if a prepared instance with the same FullName,
        /// the namespace plus "." plus the custom name, is already registered.
        /// </summary>
        public void AddPreparedStepInstance(string fdlNamespace, string fdlCustomName, object instance)
        {
            StepInstance stepinstance = new StepInstance(fdlNamespace, fdlCustomName);
            stepinstance.StepObject = instance;
            stepinstance.StepType = instance.GetType();
            _AppDefinition.PreparedInstances.Add(stepinstance.FullName, stepinstance);
        }

        public void AddPreparedStepInstance(string fdlNamespace, object instance)
        {
            // The custom name is the text after the last dot of the type's full name. For example,
            // type My.Steps.Adder in namespace app gives the key app.Adder. A null instance throws
            // NullReferenceException here.
            string typeName = instance.GetType().ToString();
            string[] typeNameParts = typeName.Split(new string[] {"."}, StringSplitOptions.None);
            string customName = typeNameParts[typeNameParts.Length - 1];
            StepInstance stepinstance = new StepInstance(fdlNamespace, customName);
            stepinstance.StepObject = instance;
            stepinstance.StepType = instance.GetType();
            _AppDefinition.PreparedInstances.Add(stepinstance.FullName, stepinstance);
        }

        /// <summary>
        /// Both arguments are stored on the definition before the chain starts, so they are already
        /// set when the configurator and initializer stages receive it.
        /// </summary>
        public void BuildApp(object configureArg, object initializeArg)
        {
            _AppDefinition.ConfigureArg = configureArg;
            _AppDefinition.InitializeArg = initializeArg;

            AssembliesFinder finder = new AssembliesFinder();
            AssembliesLoader loader = new AssembliesLoader();
            StepInstancesActivator activator = new StepInstancesActivator();
            StepInstancesConnectionsFinder connectionsFinder = new StepInstancesConnectionsFinder();
            StepInstancesConnector connector = new StepInstancesConnector();
            StepInstancesConfigurator configurator = new StepInstancesConfigurator();
            StepInstancesInitializer initializer = new StepInstancesInitializer();

            StepsEnd end = new StepsEnd("Finished building of the app.");
            finder.Out_Output += loader.In_Input;
            loader.Out_Output += activator.In_Input;
            activator.Out_Output += connectionsFinder.In_Input;
            connectionsFinder.Out_Output += connector.In_Input;
            connector.Out_Output += configurator.In_Input;
            configurator.Out_Output += initializer.In_Input;
            initializer.Out_Output += end.In_Input;
            // Every stage is subscribed before this call. The call hands the first stage the
            // shared definition, including the flows and prepared instances added by earlier
            // calls.
            finder.In_Input(_AppDefinition);
        }
    }
}
