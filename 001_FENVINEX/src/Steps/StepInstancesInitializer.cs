/*
 * Goes through every registered step instance and calls Initialize, with the shared
 * app.InitializeArg, on those whose step object implements IInitialize. It then passes the app
 * definition on through Out_Output.
 */
using FENVINEX.DataTypes;
using FENVINEX.Interfaces;
using System;

namespace FENVINEX.Steps
{
    public class StepInstancesInitializer
    {
        #region Out_Output

        public event Action<AppDefinition> Out_Output;

        #endregion

        #region In_Input

        public void In_Input(AppDefinition app)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start initializing steps.");
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            var time = DateTime.Now;
            foreach (StepInstance instance in app.StepInstances.Values)
            {
                // Steps without an object or without IInitialize are skipped with no log entry,
                // and every initialized step receives the same argument object.
                if (instance.StepObject != null)
                {
                    var initializeStep = instance.StepObject as IInitialize;
                    if (initializeStep != null)
                    {
                        app.ProgressLogger.LogInfo("Initialize step '{0}'", instance.StepType.ToString());
                        initializeStep.Initialize(app.InitializeArg);
                    }
                }
            }
            // The cast to long drops the fraction, so a run of 0.4 ms is logged as 0 ms.
            var result = DateTime.Now - time;
            app.BasicLogger.LogInfo("Finished initializing steps in {0} ms.", ((long) result.TotalMilliseconds).ToString());
            Out_Output(app);
        }

        #endregion
    }
}
