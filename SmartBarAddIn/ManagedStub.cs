/*
 * Loads SmartBarEngine.dll on first use and caches it, along with two of its types, in static
 * fields. Each accessor locks on the ManagedData type object, fills its field if it is null, and
 * returns null if anything throws. The type getters call GetAssembly while already holding that
 * lock, which Monitor allows.
 */
using System;
using System.Reflection;
using System.Threading;

class ManagedData
{
    static Assembly m_pAssembly;
    static Type m_tpEntryPoint;
    static Type m_tpDocumentHandler;

    public static Assembly GetAssembly()
    {
        Monitor.Enter(typeof(ManagedData));

        try
        {
            if(m_pAssembly==null)
            {
                // The file name is resolved against the executing assembly's path, so
                // C:\app\SmartBarAddIn.dll gives C:\app\SmartBarEngine.dll.
                m_pAssembly=Assembly.LoadFrom(new Uri(new Uri(Assembly.GetExecutingAssembly().Location),"SmartBarEngine.dll").LocalPath);
                m_tpEntryPoint=m_pAssembly.GetType("SmartBarEngine.EntryPoint");
                m_tpDocumentHandler=m_pAssembly.GetType("SmartBarEngine.DocumentHandler");
            }
        }
        catch(Exception)
        {
            // The cache stays null, so a later call tries the load again.
            m_pAssembly=null;
        }

        Monitor.Exit(typeof(ManagedData));

        return(m_pAssembly);
    }

    public static Type GetType_EntryPoint()
    {
        Monitor.Enter(typeof(ManagedData));

        try
        {
            if(m_tpEntryPoint==null)
            {
                // If GetAssembly returns null, this call throws, and the catch below turns that
                // into a null result.
                m_tpEntryPoint=GetAssembly().GetType("SmartBarEngine.EntryPoint");
            }
        }
        catch(Exception)
        {
            m_tpEntryPoint=null;
        }

        Monitor.Exit(typeof(ManagedData));

        return(m_tpEntryPoint);
    }

    public static Type GetType_DocumentHandler()
    {
        Monitor.Enter(typeof(ManagedData));

        try
        {
            if(m_tpDocumentHandler==null)
            {
                m_tpDocumentHandler=GetAssembly().GetType("SmartBarEngine.DocumentHandler");
            }
        }
        catch(Exception)
        {
            m_tpDocumentHandler=null;
        }

        Monitor.Exit(typeof(ManagedData));

        return(m_tpDocumentHandler);
    }
}
