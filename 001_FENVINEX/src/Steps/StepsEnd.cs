/*
 * Ends the chain: logs the message given at construction and a separator line, and passes nothing
 * further.
 */
using FENVINEX.DataTypes;
using FENVINEX.Interfaces;

namespace FENVINEX.Steps
{
  public class StepsEnd
  {
    private string _EndMessage = string.Empty;

    public StepsEnd(string finalMessage)
    {
      _EndMessage = finalMessage;
    }

    public void In_Input(AppDefinition app)
    {
      app.BasicLogger.LogInfo(_EndMessage);
      app.BasicLogger.LogInfo("------------------------------------");
    }

  }
}
