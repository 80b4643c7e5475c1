using System.Collections.Generic;

namespace GARDEZO.Core.Datalogger.Trigger
{
    /// <summary>
    /// The trigger of a datalogger: its logical operations.
    /// </summary>
    public interface IDataloggerTrigger : IDataloggerSignal
    {
        IList<ILogicalOperation> LogicalOperations { get; }

        string ToolComment { get; }
    }

    /// <summary>
    /// Relational operations joined by one logical operator.
    /// </summary>
    public interface ILogicalOperation
    {
        LogicalOperator LogicalOperation { get; }

        IList<IRelationalOperation> RelationalOperations { get; }
    }

    /// <summary>
    /// A signal compared with a constant.
    /// </summary>
    public interface IRelationalOperation
    {
        OperatorType RelationOperation { get; }

        bool BitmaskOperation { get; }

        bool OnFaultOperation { get; }

        IDataloggerSignal Reference { get; }

        string Constant { get; }

        string UnformattedConstant { get; }
    }
}
