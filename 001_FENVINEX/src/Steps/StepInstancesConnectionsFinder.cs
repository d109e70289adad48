/*
 * Turns the wires of each flow into connections between concrete step instances. It starts at
 * "MainFlow" and recurses into every subflow step, extending the namespace with that step's custom
 * name. Wires from a flow's own "In" or to its own "Out" are skipped at their level. They are
 * followed instead when an outer wire enters or leaves that subflow, so every endpoint resolves
 * through any nesting down to a plain step pin. Each source endpoint is paired with each target
 * endpoint, and every pair is stored once in app.StepInstanceConnections by its FullName for the
 * connector to bind.
 */
using System;
using System.Collections.Generic;
using FENVINEX.DataTypes;
using FENVINEX.Patterns;

namespace FENVINEX.Steps
{
  public class StepInstancesConnectionsFinder
  {
    public void In_Input(AppDefinition app)
    {
      app.ProgressLogger.LogInfo("---------------------------------------------------");
      app.ProgressLogger.LogInfo("Start finding connections of steps.");
      app.ProgressLogger.LogInfo("---------------------------------------------------");

      DateTime startTime = DateTime.Now;

      FDLFlowDefinition mainFlow = app.FlowDefinitions["MainFlow"];
      FindConnections(app, "MainFlow", mainFlow);

      TimeSpan takenTime = DateTime.Now - startTime;
      app.BasicLogger.LogInfo("Finished finding connections of steps in {0} ms.", takenTime.TotalMilliseconds.ToString("0"));
      
      Out_Output(app);
    }

    #region Out_Output

    public event Action<AppDefinition> Out_Output;

    #endregion

    private void FindConnections(AppDefinition app, string fdlNamespace, FDLFlowDefinition fdlFlowDefinition)
    {
      app.ProgressLogger.LogInfo("Start finding connections of flow '{0}'.", fdlFlowDefinition.Name);

      foreach (var connection in fdlFlowDefinition.Wires.Collection)
      {
        List<ConnectionEndPoint> sourceEndPoints = new List<ConnectionEndPoint>();
        List<ConnectionEndPoint> targetEndPoints = new List<ConnectionEndPoint>();

        // Boundary wires only mean something from the outer flow; here both lists stay empty, so
        // the pairing below adds nothing.
        if (connection.Source.Step != "In"
          && connection.Target.Step != "Out")
        { 
          app.ProgressLogger.LogInfo("Start finding source endpoints of connection '{0}':", connection.ToString());
          sourceEndPoints = GetSourceEndPoints(app, fdlNamespace, fdlFlowDefinition, connection);
          
          app.ProgressLogger.LogInfo("Start finding target endpoints of connection '{0}':", connection.ToString());
          targetEndPoints = GetTargetEndPoints(app, fdlNamespace, fdlFlowDefinition, connection);
        }

        // Cross product of endpoints, e.g. 2 sources and 3 targets give 6 connections; a name
        // reached again keeps its first entry.
        foreach (var sourceEP in sourceEndPoints)
        {
          foreach (var targetEP in targetEndPoints)
          {
            var stepConn = new StepInstanceConnection(sourceEP, targetEP);
            if (!app.StepInstanceConnections.ContainsKey(stepConn.FullName))
            {
              app.ProgressLogger.LogInfo("New connection found: '{0}'", stepConn.FullName);
              app.StepInstanceConnections.Add(stepConn.FullName, stepConn);
            }
          }
        }     


      }

      // Subflows are walked after this flow's own wires, each with its own namespace.
      foreach (var step in fdlFlowDefinition.Steps.Collection.Values)
      {
        if (step.IsSubFlowStep)
        {
          string newNamespace = fdlNamespace + "." + step.CustomName;
          FDLFlowDefinition newFlowDefinition = app.FlowDefinitions[step.TypeName];

          FindConnections(app, newNamespace, newFlowDefinition);          
        }
      }
    }

    /// <summary>
    /// Resolves a wire's source to plain step pins. If the source step is a subflow, it follows
    /// each inner wire that ends at that subflow's "Out" pin with the same name, recursing with the
    /// namespace extended. Otherwise it returns one endpoint in the current namespace. E.g.
    /// "Sub.Result" in MainFlow, where Sub holds a wire from "A.Done" to "Out.Result", yields
    /// namespace "MainFlow.Sub", step A, pin Done. An Out pin with no inner wire yields no
    /// endpoint.
    /// </summary>
    private List<ConnectionEndPoint> GetSourceEndPoints(AppDefinition app, string currentNamespace, FDLFlowDefinition currentFlowDefinition, FDLWireDefinition currentConnectionDefinition)
    {
      List<ConnectionEndPoint> endPoints = new List<ConnectionEndPoint>();

      if (currentFlowDefinition.Steps.Collection[currentConnectionDefinition.Source.Step].IsSubFlowStep)
      {
        string nameSpace = currentNamespace + "." + currentConnectionDefinition.Source.Step;
        FDLStepDefinition stepDefinition = currentFlowDefinition.Steps.Collection[currentConnectionDefinition.Source.Step];

        FDLFlowDefinition flowDefinition = app.FlowDefinitions[stepDefinition.TypeName];
        foreach (var conn in flowDefinition.Wires.Collection)
        {
          if (conn.Target.Step == "Out" && conn.Target.Pin == currentConnectionDefinition.Source.Pin)
            endPoints.AddRange(GetSourceEndPoints(app, nameSpace, flowDefinition, conn));
        }
      }
      else
      {
        var sep = new ConnectionEndPoint();
        sep.FDLNamespace = currentNamespace;
        sep.FDLStepName = currentConnectionDefinition.Source.Step;
        sep.FDLPinName = currentConnectionDefinition.Source.Pin;

        endPoints.Add(sep);
        app.ProgressLogger.LogInfo("Source endpoint found: {0}", sep.FullName);
      }

      return endPoints;
    }

    /// <summary>
    /// Mirrors the source resolution: a subflow target is followed through inner wires that start
    /// at its "In" pin with the same name, and one outer pin may fan out to several inner steps.
    /// </summary>
    private List<ConnectionEndPoint> GetTargetEndPoints(AppDefinition app, string currentNamespace, FDLFlowDefinition currentFlowDefinition, FDLWireDefinition currentConnectionDefinition)
    {
      List<ConnectionEndPoint> endPoints = new List<ConnectionEndPoint>();

      if (currentFlowDefinition.Steps.Collection[currentConnectionDefinition.Target.Step].IsSubFlowStep)
      {
        string nameSpace = currentNamespace + "." + currentConnectionDefinition.Target.Step;
        FDLStepDefinition stepDefinition = currentFlowDefinition.Steps.Collection[currentConnectionDefinition.Target.Step];

        FDLFlowDefinition flowDefinition = app.FlowDefinitions[stepDefinition.TypeName];
        foreach (var conn in flowDefinition.Wires.Collection)
        {
          if (conn.Source.Step == "In" && conn.Source.Pin == currentConnectionDefinition.Target.Pin)
            endPoints.AddRange(GetTargetEndPoints(app, nameSpace, flowDefinition, conn));
        }
      }
      else
      {
        var tep = new ConnectionEndPoint();
        tep.FDLNamespace = currentNamespace;
        tep.FDLStepName = currentConnectionDefinition.Target.Step;
        tep.FDLPinName = currentConnectionDefinition.Target.Pin;

        endPoints.Add(tep);
        app.ProgressLogger.LogInfo("Target endpoint found: {0}", tep.FullName);
      }

      return endPoints;
    }
  }
}
