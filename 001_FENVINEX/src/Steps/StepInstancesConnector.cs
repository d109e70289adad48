/*
 * Binds each found connection at runtime. The source pin names an event on the source step's type,
 * and the target pin names a method on the target step's type; both are looked up by reflection on
 * instances in app.StepInstances. A delegate of the event's handler type is created over the
 * target method and added to the event, passing null as the object whenever the event or the
 * method is static. It reads StepInstances and StepInstanceConnections, so activation and
 * connection finding must run first. Missing pins are logged and thrown.
 */
using System;
using FENVINEX.DataTypes;
using FENVINEX.Patterns;
using System.Reflection;

namespace FENVINEX.Steps
{
  public class StepInstancesConnector
  {
    public void In_Input(AppDefinition app)
    {
      app.ProgressLogger.LogInfo("---------------------------------------------------");
      app.ProgressLogger.LogInfo("Start connecting steps.");
      app.ProgressLogger.LogInfo("---------------------------------------------------");

      DateTime startTime = DateTime.Now;

      foreach (var conn in app.StepInstanceConnections.Values)
      {
        app.ProgressLogger.LogInfo("Connecting \'{0}\'", conn.FullName);

        // Both steps must have been activated, and FullStepName must equal the key the activator
        // used.
        StepInstance sourceStep = app.StepInstances[conn.SourceEndPoint.FullStepName];
        StepInstance targetStep = app.StepInstances[conn.TargetEndPoint.FullStepName];

        EventInfo sourceEventInfo = sourceStep.StepType.GetEvent(conn.SourceEndPoint.FDLPinName);
        // GetMethod by name alone finds public methods only and throws AmbiguousMatchException if
        // the name is overloaded.
        MethodInfo targetMethodInfo = targetStep.StepType.GetMethod(conn.TargetEndPoint.FDLPinName);
 
        if (sourceEventInfo == null)
        {
          var msg = string.Format("Can't find source event! Source should be {0}.{1}", 
            sourceStep.StepType.ToString(),
            conn.SourceEndPoint.FDLPinName );
          app.ErrorLogger.LogError(msg);
          throw new ArgumentOutOfRangeException("PinName", msg);
        }
        if (targetMethodInfo == null)
        {
          var msg = string.Format("Can't find target method! Target should be {0}.{1}",
            targetStep.StepType.ToString(),
            conn.TargetEndPoint.FDLPinName);
          app.ErrorLogger.LogError(msg);
          throw new ArgumentOutOfRangeException("PinName", msg);
        }

        if ((sourceEventInfo.GetAddMethod().IsStatic == false) && (targetMethodInfo.IsStatic == false))
        {          
          // CreateDelegate throws if the method's signature does not fit the handler type, e.g. an
          // Action<AppDefinition> event needs a method taking one AppDefinition.
          Delegate handler = Delegate.CreateDelegate(sourceEventInfo.EventHandlerType, targetStep.StepObject, targetMethodInfo);
          sourceEventInfo.AddEventHandler(sourceStep.StepObject, handler);          
        }
        else if ((sourceEventInfo.GetAddMethod().IsStatic == true) && (targetMethodInfo.IsStatic == false))
        {          
          Delegate handler = Delegate.CreateDelegate(sourceEventInfo.EventHandlerType, targetStep.StepObject, targetMethodInfo);
          sourceEventInfo.AddEventHandler(null, handler);
        }
        else if ((sourceEventInfo.GetAddMethod().IsStatic == false) && (targetMethodInfo.IsStatic == true))
        {          
          // A static target method needs no object, so a static step type whose StepObject is null
          // can still receive calls.
          Delegate handler = Delegate.CreateDelegate(sourceEventInfo.EventHandlerType, null, targetMethodInfo);
          sourceEventInfo.AddEventHandler(sourceStep.StepObject, handler);
        }        
        else if ((sourceEventInfo.GetAddMethod().IsStatic == true) && (targetMethodInfo.IsStatic == true))
        {          
          Delegate handler = Delegate.CreateDelegate(sourceEventInfo.EventHandlerType, null, targetMethodInfo);
          sourceEventInfo.AddEventHandler(null, handler);
        }
        else
        {
          var msg = "StepInstancesConnector.In_Input: This combination of instance & static is not possible!";
          app.ErrorLogger.LogError(msg);
          throw new ArgumentException(msg);
        }

      }

      TimeSpan takenTime = DateTime.Now - startTime;
      app.BasicLogger.LogInfo("Finished connecting steps in {0} ms.", takenTime.TotalMilliseconds.ToString("0"));
      
      Out_Output(app);
    }

    #region Out_Output

    public event Action<AppDefinition> Out_Output;

    #endregion
  }
}
