/*
 * Keeps a synchronized list of ProgressWorker instances. GetOrCreate returns the first registered
 * worker whose runtime type equals the given type; if there is none, it creates, registers and
 * starts one. CreateAndInitialize creates and starts a worker without registering it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class Registrar
{

    static readonly System.Collections.Generic.SynchronizedCollection<ProgressWorker> Registered = new System.Collections.Generic.SynchronizedCollection<ProgressWorker>();

    static System.Collections.Generic.SynchronizedCollection<ProgressWorker> GetRegistered()
    {
        return Registered;
    }

    public static void Register(ProgressWorker worker)
    {
        GetRegistered().Add(worker);
    }

    /// <summary>
    /// If the type is not a ProgressWorker, the as cast yields null and StartWork then throws
    /// NullReferenceException.
    /// </summary>
    public static ProgressWorker CreateAndInitialize(System.Type type)
    {
        ProgressWorker worker = System.Activator.CreateInstance(type) as ProgressWorker;

        worker.StartWork();

        return worker;
    }

    public static ProgressWorker GetOrCreate(System.Type type)
    {
        var worker = GetRegistered().FirstOrDefault(r => r.GetType() == type);

        if (worker == null)
        {
            worker = System.Activator.CreateInstance(type) as ProgressWorker;

            Register(worker);

            worker.StartWork();
        }

        return worker;
    }
}
