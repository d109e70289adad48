/*
 * Bundles what one drawn flow chart needs: the Grid it is drawn into and the FDLFlowDefinition it
 * comes from. It also holds three maps from names to the WPF elements created for remarks,
 * interfaces and steps. Parent and FlowDefinition are fixed at construction, while the maps can be
 * replaced.
 */
using System.Collections.Generic;
using FENVINEX.DataTypes;
using System.Windows.Controls;

namespace FENVINEX.AppDesigner.DataTypes
{
    public class ChartDefinition
    {
        private Grid _Parent;
        private FDLFlowDefinition _FlowDefinition;
        private Dictionary<string, TextBlock> _Remarks;
        private Dictionary<string, Border> _Interfaces;
        private Dictionary<string, Border> _Steps;

        public Grid Parent
        {
            get { return _Parent; }
            private set { _Parent = value; }
        }

        public FDLFlowDefinition FlowDefinition
        {
            get { return _FlowDefinition; }
            private set { _FlowDefinition = value; }
        }

        public Dictionary<string, TextBlock> Remarks
        {
            get { return _Remarks; }
            set { _Remarks = value; }
        }

        public Dictionary<string, Border> Interfaces
        {
            get { return _Interfaces; }
            set { _Interfaces = value; }
        }

        public Dictionary<string, Border> Steps
        {
            get { return _Steps; }
            set { _Steps = value; }
        }

        /// <summary>
        /// All three maps are created here, so they are empty but never null right after
        /// construction.
        /// </summary>
        public ChartDefinition(Grid parent, FDLFlowDefinition flowDefinition)
        {
            Parent = parent;
            FlowDefinition = flowDefinition;
            Remarks = new Dictionary<string, TextBlock>();
            Interfaces = new Dictionary<string, Border>();
            Steps = new Dictionary<string, Border>();
        }
    }
}
