// Stands in for NGUI's EventDelegate: a callback kept in a list that a component runs when its event happens.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    internal static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
        {
            del.callback();
        }
    }
}
