namespace ObserverPattern
{
    /// <summary>
    /// Receives the messages an ObseverSubject sends.
    /// </summary>
    public interface IObserver
    {
        void ObserverUpdate(object message);
    }
}
