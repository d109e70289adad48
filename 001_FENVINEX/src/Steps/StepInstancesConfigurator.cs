/*
 * Goes through every registered step instance and calls Configure, with the shared
 * app.ConfigureArg, on those whose step object implements IConfigure. It then passes the app
 * definition on through Out_Output.
 */
using FENVINEX.DataTypes;
using FENVINEX.Interfaces;
using System;

namespace FENVINEX.Steps
{
    public class StepInstancesConfigurator
    {
        #region Out_Output

        public event Action<AppDefinition> Out_Output;

        #endregion

        #region In_Input

        public void In_Input(AppDefinition app)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start configuring steps.");
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            var time = DateTime.Now;
            foreach (StepInstance instance in app.StepInstances.Values)
            {
                // Instances without a step object, and step objects that do not implement
                // IConfigure, are skipped with no log entry and no parse exception.
                if (instance.StepObject != null)
                {
                    var configureStep = instance.StepObject as IConfigure;
                    if (configureStep != null)
                    {
                        app.ProgressLogger.LogInfo("Configure step '{0}'", instance.StepType.ToString());
                        configureStep.Configure(app.ConfigureArg);
                    }
                }
            }
            // The cast truncates the elapsed time to whole milliseconds; for example, 12.7 ms is
            // logged as 12.
            var result = DateTime.Now - time;
            app.BasicLogger.LogInfo("Finished configuring steps in {0} ms.", ((long) result.TotalMilliseconds).ToString());
            Out_Output(app);
        }

        #endregion
    }
}
