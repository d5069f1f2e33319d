namespace OPCServerConfigurator
{
    /// <summary>
    /// Commands the view sends to the controller through processEvent; extra data for a command
    /// travels in the object array.
    /// </summary>
    public enum EventType
    {
        Open,
        Import,
        Update,
        DefinitionsPath,
        StartService,
        StopService,
        RestartService,
        Exit
    }

    /// <summary>
    /// initialize is meant to be called once with the view before events are processed;
    /// IsInitialized reports whether that has happened.
    /// </summary>
    public interface IControler
    {
        /// <summary>
        /// Initialized property
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Event processor
        /// </summary>
        /// <param name="e">event tu be processed</param>
        /// <param name="p">set of event extensions</param>
        void processEvent(EventType e, object[] p = null);

        /// <summary>
        /// One time post clonstructor initialization which does nit fits standard Ctor
        /// </summary>
        /// <param name="view">user interface itself</param>
        void initialize(IPlcView view);
    }
}
