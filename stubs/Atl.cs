// Stand-in for ATL's own code (atlbase, atlcomcli, atlsimpstr): the reference counts behind the
// counted pointers, the string data's AddRef and the base module's set-up. There is no COM here:
// an IUnknown is a counted block of the low heap, freed when its count falls to zero.
internal static unsafe partial class Module1
{
    internal static ATL.CAtlBaseModule* AtlBaseModule;

    /// <summary>A counted block holding one reference.</summary>
    internal static IUnknown* NewUnknown()
    {
        IUnknown* unknown = (IUnknown*)NewObject(sizeof(IUnknown));
        unknown->m_cRef = 1;
        return unknown;
    }

    internal static int AddRef(IUnknown* unknown) => ++unknown->m_cRef;

    internal static int Release(IUnknown* unknown)
    {
        int count = --unknown->m_cRef;
        if (count == 0)
        {
            free(unknown);
        }
        return count;
    }

    /// <summary>Assigns lp to the slot: lp gains a reference, the one held before loses one.</summary>
    private static void ComPtrAssign(int* slot, IUnknown* lp)
    {
        if (lp != null)
        {
            AddRef(lp);
        }
        if (*slot != 0)
        {
            Release((IUnknown*)*slot);
        }
        *slot = (int)lp;
    }

    /// <summary>CComPtrBase::Release: the slot is emptied and its reference given back.</summary>
    internal static void Release(ATL.CComPtrBase* p)
    {
        int held = p->p;
        if (held != 0)
        {
            p->p = 0;
            Release((IUnknown*)held);
        }
    }

    internal static void AtlComPtrAssign(ATL.CComPtrBase2* p, int lp) => ComPtrAssign(&p->p, (IUnknown*)lp);

    internal static void AtlComPtrAssign(ATL.CComPtrBase* p, IUnknown* lp) => ComPtrAssign(&p->p, lp);

    /// <summary>The copied pointer takes its own reference.</summary>
    internal static void AddRef(CComPtrBase3* p)
    {
        if (p->p != 0)
        {
            AddRef((IUnknown*)p->p);
        }
    }

    /// <summary>The counted pointer's destructor.</summary>
    internal static void Release(CComPtrBase3* p)
    {
        if (p->p != 0)
        {
            Release((IUnknown*)p->p);
        }
    }

    /// <summary>CStringData::AddRef.</summary>
    internal static void AddRef(ATL.CStringData* data) => data->nRefs++;

    /// <summary>The base module's set-up: it takes the program's instance handle.</summary>
    internal static void InitAtlBaseModule()
    {
        if (AtlBaseModule == null)
        {
            AtlBaseModule = (ATL.CAtlBaseModule*)NewObject(sizeof(ATL.CAtlBaseModule));
        }
        AtlBaseModule->m_hInst = (int)AfxFindResourceHandle(0, 0);
    }
}
