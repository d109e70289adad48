/*
 * Builds one runtime step instance for each plain step reachable from the flow named "MainFlow",
 * recursing into subflow steps with a dotted namespace path. An entry already in PreparedInstances
 * is reused. Otherwise the step's type is found by scanning the exported types of the loaded
 * non-dynamic assemblies, and an object is created through its parameterless constructor unless
 * the type is static. Results go into app.StepInstances under each instance's FullName, which the
 * connector later looks up. Failures in type lookup or activation are logged and thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENVINEX.DataTypes;
using FENVINEX.Logging;
using FENVINEX.Patterns;
using System.Reflection;

namespace FENVINEX.Steps
{
  public class StepInstancesActivator
  {
    #region Out_Output

    public event Action<AppDefinition> Out_Output;

    #endregion

    public void In_Input(AppDefinition app)
    {
      app.ProgressLogger.LogInfo("---------------------------------------------------");
      app.ProgressLogger.LogInfo("Start activating step instance.");
      app.ProgressLogger.LogInfo("---------------------------------------------------");

      DateTime startTime = DateTime.Now;

      // The root flow must be registered under "MainFlow", which also serves as the first
      // namespace segment.
      FDLFlowDefinition mainFlow = app.FlowDefinitions["MainFlow"];
      ActivateStepInstances(app, "MainFlow", mainFlow);
      
      TimeSpan takenTime = DateTime.Now - startTime;
      app.BasicLogger.LogInfo("Finished activating step instances in {0} ms.", takenTime.TotalMilliseconds.ToString("0"));

      Out_Output(app);
    }

    private void ActivateStepInstances(AppDefinition app, string currentNamespace, FDLFlowDefinition currentFlowDefinition)
    {
      app.ProgressLogger.LogInfo("Start building step instances of flow '{0}'", currentFlowDefinition.Name);

      foreach (FDLStepDefinition step in currentFlowDefinition.Steps.Collection.Values)
      {
        if (step.IsSubFlowStep)
        {
          FDLFlowDefinition subFlow = app.FlowDefinitions[step.TypeName];
          // E.g. a subflow step "Calc" inside MainFlow gives its inner steps the namespace
          // "MainFlow.Calc".
          string newNameSpace = currentNamespace + "." + step.CustomName;

          ActivateStepInstances(app, newNameSpace, subFlow);
        }
        else
        {
            StepInstance stepInstance = new StepInstance(currentNamespace, step.CustomName);

            if (app.PreparedInstances.ContainsKey(stepInstance.FullName))
            {
              // The prepared instance replaces the new one, so its own StepType and StepObject are
              // used as given.
              stepInstance = app.PreparedInstances[stepInstance.FullName];
              app.ProgressLogger.LogInfo("Type '{0}' is a prepared instance. Instance taken.", stepInstance.StepType.ToString());
            }
            else
            {
              stepInstance.StepType = GetTypeByFDLStepDefinition(app, step);

              // A C# static class is abstract and sealed in metadata, so no object is made and
              // StepObject stays null; the connector then needs static members.
              if (stepInstance.StepType.IsAbstract && stepInstance.StepType.IsSealed)
              {
                stepInstance.StepObject = null;
                app.ProgressLogger.LogInfo("Type '{0}' ist static. Don't create instance.", stepInstance.StepType.ToString());
              }
              else
              {
                try
                {
                  app.ProgressLogger.LogInfo("Activate instance of type '{0}'", stepInstance.StepType.ToString());
                  stepInstance.StepObject = Activator.CreateInstance(stepInstance.StepType);
                }
                catch (Exception ex)
                {
                  app.ErrorLogger.LogError("Activater failed at type '{0}' because of: {1}", stepInstance.StepType.ToString(), ex.Message);
                  throw ex;
                }
              }
            }

            app.StepInstances.Add(stepInstance.FullName, stepInstance);
        }
      }
    }

    /// <summary>
    /// Matches a step's TypeName to exactly one exported type by suffix. A bare name gets a leading
    /// "." so it matches only a whole last segment: "Adder" matches "Lib.Adder" but not
    /// "Lib.MyAdder". A dotted name is compared as given, so "Lib.Adder" also matches
    /// "MyLib.Adder". No match throws ArgumentException; several matches throw
    /// ArgumentOutOfRangeException listing the candidates. Both are logged first.
    /// </summary>
    private Type GetTypeByFDLStepDefinition(AppDefinition app, FDLStepDefinition stepDefinition)
    {
      List<Type> typeList = new List<Type>();

      string typeToSearch;

      if (stepDefinition.TypeName.Contains("."))
        typeToSearch = stepDefinition.TypeName;
      else
        typeToSearch = "." + stepDefinition.TypeName;

      foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
      {
        // Dynamic assemblies are skipped because GetExportedTypes is not supported on them.
        if (asm.IsDynamic == false)
        {
          foreach (Type type in asm.GetExportedTypes())
          {
            if (type.ToString().EndsWith(typeToSearch))
              typeList.Add(type);
          }
        }
      }

      if (typeList.Count == 1)
        return typeList[0];
      else
      {
        string msg;
        if (typeList.Count == 0)
        {
          // LineNumber is stored 0-based and is reported 1-based.
          msg = string.Format("Can't find type '{0}' defined in line {1} in the loaded assemblies!", 
            stepDefinition.TypeName,
            (stepDefinition.LineNumber + 1).ToString());
          
          app.ErrorLogger.LogError(msg);
          throw new ArgumentException(msg, stepDefinition.TypeName);
        }
        else
        {
          msg = string.Format("The type name '{0}' is'nt unique! Possible types: ", stepDefinition.TypeName);
          app.ErrorLogger.LogError(msg);
          
          foreach (Type stepType in typeList)
          {
            app.ErrorLogger.LogError(stepType.ToString());
            msg += string.Format("[{0}]", stepType.ToString());
          }

          throw new ArgumentOutOfRangeException(stepDefinition.TypeName, msg);
        }
      }
    }
  }
}
