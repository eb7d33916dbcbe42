/*
 * Low-level helpers that work on raw native memory through typed pointers: growing and allocating
 * arrays of 8-byte pointer elements, walking and inserting into an ordered container of
 * StringContainer values, holding COM interface pointers for the ISClus and IWbem interfaces, and
 * thin wrappers over VARIANT, BSTR, CRT time, file-attribute and string-conversion calls. Most
 * methods cast self to a related struct, forward to another helper and return self or a
 * caller-supplied target so calls can be chained. The holder structs are read as beginning with
 * one 8-byte pointer: Clear* methods zero it, Get* methods read it and Attach* methods store it.
 * Allocation runs AllocateBuffer → AllocateStorage → AllocateArray, and memory from that path is
 * returned through DeallocateBuffer, which hands it to delete.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Ignores allocator and runs aayi on self viewed as the std.aha layout, then returns self so
    /// the caller can keep using the same pointer.
    /// </summary>
    internal static unsafe std.agy* InitializeAndReturn(std.agy* self, std.agx* allocator)
    {
        aayi((std.aha*)self);
        return self;
    }

    internal static unsafe void ResetSlot(std.agy* self, std.agz* slot)
    {
    }

    /// <summary>
    /// Runs ReleaseBuffer on target and hands target back unchanged, so the caller gets the same
    /// address it passed in.
    /// </summary>
    internal static unsafe std.agz* ReleaseAndReturn(std.agy* self, std.agz* target)
    {
        ReleaseBuffer(target);
        std.agz* result = target;
        return result;
    }

    /// <summary>
    /// Frees the buffer through DeallocateBuffer, reusing self as the std.agx layout; _Count
    /// travels along but DeallocateBuffer does not read it.
    /// </summary>
    internal static unsafe void FreeBuffer(std.agz* self, ushort** _Ptr, ulong _Count)
    {
        DeallocateBuffer((std.agx*)self, _Ptr, _Count);
    }

    internal static unsafe void NoOpCopy(std.agw* self, std.agw* other)
    {
    }

    /// <summary>
    /// Sets up the iterator by delegating to InitIteratorBase, which stores _Parg as the current
    /// position and links the iterator to _Pvector.
    /// </summary>
    internal static unsafe std.agv* ConstructIterator(std.agv* self, ushort** _Parg, std._Container_base0* _Pvector)
    {
        InitIteratorBase((std.agw*)self, _Parg, _Pvector);
        return self;
    }

    /// <summary>
    /// Works out a new element count from the current one given by aaxl: normally it grows by half,
    /// and it is never smaller than _Count.
    /// </summary>
    internal static unsafe ulong GrowCapacity(std.Block24T* self, ulong _Count)
    {
        ulong capacity = aaxl(self);
        long newCapacity;
        // If aayb(self) minus half the current count is below the current count, adding another
        // half is not allowed and the proposal drops to 0. Because 0 is less than any nonzero
        // _Count, the clamp below then returns _Count exactly.
        if (aayb(self) - capacity / 2UL < capacity)
        {
            newCapacity = 0L;
        }
        else
        {
            // Grows by half, with integer division. For example, a count of 10 proposes 15. With
            // _Count = 12 the result is 15; with _Count = 20 the clamp raises it to 20.
            newCapacity = (long)(capacity + capacity / 2UL);
        }
        capacity = (ulong)newCapacity;
        // The request always wins over the 1.5x proposal, so the caller gets at least the room it
        // asked for.
        if (capacity < _Count)
        {
            capacity = _Count;
        }
        ulong result = capacity;
        return result;
    }

    internal static unsafe void DeallocateBuffer(std.agx* self, ushort** _Ptr, ulong count)
    {
        // count is not used; the whole block goes to delete. Only pass pointers that came from
        // AllocateArray.
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Forwards self to PassThroughAllocatorRef and returns self; nothing in this method changes
    /// the memory.
    /// </summary>
    internal static unsafe std.agz* ReleaseBuffer(std.agz* self)
    {
        PassThroughAllocatorRef((std.agx*)self);
        return self;
    }

    /// <summary>
    /// Entry point for allocating _Count pointer slots. It goes through AllocateStorage to
    /// AllocateArray, which returns null for a count of zero.
    /// </summary>
    internal static unsafe ushort** AllocateBuffer(std.agz* self, ulong _Count)
    {
        ushort** buffer = AllocateStorage((std.agx*)self, _Count);
        return buffer;
    }

    internal static unsafe std.agw* InitIteratorBase(std.agw* self, ushort** _Parg, std._Container_base0* _Pvector)
    {
        *(ushort***)self = _Parg;
        vns((std._Iterator_base0*)self, (void*)_Pvector);
        return self;
    }

    /// <summary>
    /// Passes null as AllocateArray's second argument, which that method does not read.
    /// </summary>
    internal static unsafe ushort** AllocateStorage(std.agx* self, ulong _Count)
    {
        ushort** buffer = AllocateArray(_Count, null);
        return buffer;
    }

    internal static unsafe ulong GetMaxSize(std.agz* self)
    {
        // The limit comes from GetAllocatorMaxSize → GetMaxAllocationCount, which returns a fixed
        // constant whatever self is.
        ulong maxSize = GetAllocatorMaxSize((std.agx*)self);
        return maxSize;
    }

    internal static unsafe ulong GetAllocatorMaxSize(std.agx* _Al)
    {
        ulong maxSize = GetMaxAllocationCount(_Al);
        return maxSize;
    }

    internal static unsafe ulong GetMaxAllocationCount(std.agx* self)
    {
        // This is the largest count whose byte size, count * 8, still fits in 64 bits. It matches
        // the range check in AllocateArray.
        ulong maxCount = 2305843009213693951UL;
        return maxCount;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqual(std.agz* _Left, std.agz* _Right)
    {
        int notEqual;
        // Returns the opposite of aayw for the same pair, so the result is true exactly when aayw
        // reports false.
        if (!aayw(_Left, _Right))
        {
            notEqual = 1;
        }
        else
        {
            notEqual = 0;
        }
        bool result = notEqual != 0;
        return result;
    }

    internal static unsafe ushort** CopyRange(ushort** _First, ushort** _Last, ushort** _Dest)
    {
        // SelectIteratorTag always returns the default scalar-pointer tag. Its only job is to
        // choose the aayo overload.
        return aayo(_First, _Last, _Dest, SelectIteratorTag(_First, _Dest));
    }

    internal static unsafe ushort** PassThrough(ushort** _Val)
    {
        ushort** result = _Val;
        return result;
    }

    internal static unsafe void ConstructElement(std.agz* self, ushort** _Ptr, ushort** _V0)
    {
        // Passes _V0 through xdx before constructing at _Ptr, while ConstructElementCopy passes it
        // through ForwardPointer instead. The two differ only in that helper.
        ConstructWithValue((std.agx*)self, _Ptr, xdx(_V0));
    }

    internal static unsafe void ConstructElementCopy(std.agz* self, ushort** _Ptr, ushort** _V0)
    {
        ConstructWithForwardedValue((std.agx*)self, _Ptr, ForwardPointer(_V0));
    }

    /// <summary>
    /// Chooses the tagged overload, and DestroyRangeTagged has an empty body, so nothing happens to
    /// the range and no allocator call is made.
    /// </summary>
    internal static unsafe void DestroyRange(ushort** _First, ushort** _Last, std.agz* _Al)
    {
        DestroyRangeTagged(_First, _Last, _Al, SelectIteratorTag(_First, _Last));
    }

    /// <summary>
    /// Returns storage for _Count pointers of 8 bytes each. A count of zero returns null without
    /// allocating.
    /// </summary>
    internal static unsafe ushort** AllocateArray(ulong _Count, ushort** unused)
    {
        void* result = null;
        if (_Count != 0UL)
        {
            // Counts above 2305843009213693951 would overflow _Count * 8, so they skip @new, leave
            // result null and fall through to ador(). For example, _Count = 4 requests 32 bytes.
            if (2305843009213693951UL >= _Count)
            {
                result = @new(_Count * 8UL);
            }
            // Reached both when @new returns null and when the count is too large, so both
            // failures go to the same ador() call.
            if (result == null)
            {
                ador();
            }
        }
        return (ushort**)result;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag SelectIteratorTag(ushort** first, ushort** second)
    {
        // The tag is an empty marker value; both parameters are ignored.
        std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
        return result;
    }

    internal static unsafe ushort** CopyRangeWithAllocator(ushort** _First, ushort** _Last, ushort** _Dest, std.agz* _Al)
    {
        // Like CopyRange, but also passes the allocator so aazf can construct elements through it.
        return aazf(_First, _Last, _Dest, _Al, SelectIteratorTag(_First, _Dest));
    }

    internal static unsafe void ConstructWithValue(std.agx* _Al, ushort** _Ptr, ushort** _V0)
    {
        // Routes _V0 through xdx and constructs at _Ptr with aazg using the allocator _Al.
        aazg(_Al, _Ptr, xdx(_V0));
    }

    internal static unsafe ushort** ForwardPointer(ushort** _Arg)
    {
        ushort** result = _Arg;
        return result;
    }

    internal static unsafe void ConstructWithForwardedValue(std.agx* _Al, ushort** _Ptr, ushort** _V0)
    {
        // Chain used by ConstructElementCopy: the value is passed through ForwardPointer unchanged
        // and then copied into the slot by AllocateAndCopyPointer.
        AllocateAndCopyPointer(_Al, _Ptr, ForwardPointer(_V0));
    }

    internal static unsafe void DestroyRangeTagged(ushort** _First, ushort** _Last, std.agz* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    internal static unsafe ushort** CopyRangeChecked(ushort** _First, ushort** _Last, ushort** _Dest, std.agz* _Al)
    {
        // The argument NullPointer(_First) is always null, whatever _First is. The scalar tag
        // again selects the aazi overload.
        return aazi(_First, _Last, _Dest, _Al, NullPointer(_First), SelectIteratorTag(_First, _Dest));
    }

    [SpecialName]
    internal static unsafe std.agx* SetAllocator(std.agx* self, std.agx* other)
    {
        return self;
    }

    internal static unsafe void AllocateAndCopyPointer(std.agx* self, ushort** _Ptr, ushort** _Val)
    {
        // Gets the slot from the two-argument @new over _Ptr. Only when that is non-null are 8
        // bytes copied from _Val, which stores the pointer value held at _Val into the slot.
        ushort** slot = (ushort**)@new(8UL, (void*)_Ptr);
        if (slot != null)
        {
            *(long*)slot = *(long*)_Val;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AlwaysEqual(std.agx* left, std.agx* right)
    {
        // Any two instances compare equal, so code that checks allocator equality always takes the
        // equal path.
        bool result = true;
        return result;
    }

    internal static unsafe ushort** NullPointer(ushort** pointer)
    {
        ushort** result = null;
        return result;
    }

    /// <summary>
    /// Keeps only the low 32 bits of the address. For example, 0x1_0000_0005 becomes 5.
    /// </summary>
    internal static unsafe int PtrToLong(void* p)
    {
        int result = unchecked((int)((nint)p));
        return result;
    }

    /// <summary>
    /// Converts the null-terminated multibyte string lpa, using code page acp, into lpw, which
    /// holds at most nChars wide characters. Returns lpw on success and null when either pointer is
    /// null or the conversion fails.
    /// </summary>
    internal static unsafe ushort* AtlA2WHelper(ushort* lpw, sbyte* lpa, int nChars, uint acp)
    {
        ushort* result;
        if (lpw == null || lpa == null)
        {
            result = null;
        }
        else
        {
            *(short*)lpw = 0;
            // A source length of -1 makes MultiByteToWideChar read up to and including lpa's
            // terminator, so a successful result is already terminated.
            int converted = MultiByteToWideChar(acp, 0U, lpa, -1, lpw, nChars);
            if (converted == 0)
            {
                result = null;
            }
            else
            {
                result = lpw;
            }
        }

        return result;
    }

    internal static double ElapsedSeconds(long _Time1, long _Time2)
    {
        // Returns _Time1 minus _Time2 in seconds, as _difftime64 gives it.
        double result = _difftime64(_Time1, _Time2);
        return result;
    }

    internal static unsafe tm* ConvertToLocalTime2(long* _Time)
    {
        // The returned tm belongs to the CRT; a later call to the same function may overwrite it.
        tm* result = _localtime64(_Time);
        return result;
    }

    internal static unsafe long ConvertToTimeT(tm* _Tm)
    {
        long result = _mktime64(_Tm);
        return result;
    }

    internal static unsafe long GetCurrentTime(long* _Time)
    {
        // Returns the current time and, when _Time is non-null, also stores it there.
        long result = _time64(_Time);
        return result;
    }

    internal static unsafe ATL.ct* FinalizeComObject(ATL.ct* self)
    {
        vrz((ATL.CComObjectRootBase*)self);
        return self;
    }

    internal static unsafe int QueryEventInterface(CSnapShotEvents* self, _GUID* iid, void** ppvObject)
    {
        // Looks the requested iid up in the interface map that aazu() returns. The result is the
        // HRESULT from AtlInternalQueryInterface, and *ppvObject is filled on a match.
        int result = QueryComInterface((void*)self, aazu(), iid, ppvObject);
        return result;
    }

    internal static unsafe _ISnapShotEvents* ReleaseEventInterface(_ISnapShotEvents* self)
    {
        // Releases through vra on the same pointer viewed as IUnknown, then returns self.
        vra((IUnknown*)self);
        return self;
    }

    internal static unsafe void ClearMap(std.Block16P* self)
    {
        abfn((std.ahp*)self);
    }

    /// <summary>
    /// Always runs DestroyNode. The memory is freed only when bit 0 of flags is set, so flags = 0
    /// destroys in place and flags = 1 also deletes. In either case the original address is
    /// returned.
    /// </summary>
    internal static unsafe void* DestroyAndFree(std.ui* self, uint flags)
    {
        DestroyNode(self);
        if ((flags & 1U) != 0U)
        {
            delete((void*)self);
        }

        void* result = (void*)self;
        return result;
    }

    internal static unsafe void DestroyNode(std.ui* self)
    {
        xbl((std.uj*)self);
    }

    internal static unsafe void ReleaseLocator(ATL.ahk* self)
    {
        abfs((ATL.ahq*)self);
    }

    internal static unsafe void ReleaseServices(ATL.ahl* self)
    {
        abfw((ATL.ahs*)self);
    }

    internal static unsafe void ReleaseEnumerator(ATL.ahm* self)
    {
        abga((ATL.ahu*)self);
    }

    internal static unsafe void ReleaseClassObject(ATL.ahn* self)
    {
        abgf((ATL.ahw*)self);
    }

    /// <summary>
    /// Reads the file's attributes, clears the low three attribute bits and writes them back.
    /// Returns 0 on success and otherwise a Win32-derived HRESULT.
    /// </summary>
    internal static unsafe int ClearReadOnlyAttribute(CSnapMgrServerBase* self, ushort* wszPath)
    {
        uint attributes = GetFileAttributesW(wszPath);
        // uint.MaxValue is GetFileAttributesW's failure value. In that case the set step is
        // skipped and the error from the failed read is reported.
        if (uint.MaxValue != attributes)
        {
            // The mask 0xFFFFFFF8 clears bits 0 to 2 and keeps all other bits. For example, 0x21
            // becomes 0x20.
            attributes &= 4294967288U;
            if (SetFileAttributesW(wszPath, attributes) != 0)
            {
                return 0;
            }
        }

        // Reached when either call fails. GetLastError then still holds the code from the call
        // that failed.
        return HRESULT_FROM_WIN32(GetLastError());
    }

    internal static unsafe int GetStatusZero(CSnapMgrServerBase* self)
    {
        int status = 0;
        return status;
    }

    internal static unsafe void NoOpServer(CSnapMgrServerBase* self)
    {
    }

    internal static unsafe ATL.cj* ResetComPointer(ATL.cj* self)
    {
        ClearComPointer((ATL.dw*)self);
        return self;
    }

    internal static unsafe std.bx* CopyTreeHead(std.ek* self, std.bx* target)
    {
        // Builds target from the first 8 bytes of self, with self passed as the owning container
        // to uwg. The caller owns target, and it is returned.
        uwg(target, *(long*)self, (std.hz*)self);
        std.bx* result = target;
        return result;
    }

    internal static unsafe msclr.el* AssignSnapShot(msclr.el* self, SmSDBroker.CSmSDSnapShot _ptr)
    {
        uhr((gf*)self, _ptr);
        return self;
    }

    internal static unsafe std.ia* GetTreeRoot(std.bx* self)
    {
        // Passes the pointer stored at the start of self to uop and returns what uop gives back.
        std.ia* result = uop(*(long*)self);
        return result;
    }

    internal static unsafe int QueryEventsInterface(ATL.aho* self, _GUID* iid, void** ppvObject)
    {
        // Treats the ATL.aho object as CSnapShotEvents and reuses QueryEventInterface, so both
        // types answer queries from the same interface map.
        int result = QueryEventInterface((CSnapShotEvents*)self, iid, ppvObject);
        return result;
    }

    internal static unsafe std.bv* InsertAtPosition(std.Block16P* self, std.bv* target, std.bv _Where, std.StringContainer* _Val)
    {
        // Forwards to InsertWithPosition on the std.ahp view of self, which writes the resulting
        // position into target.
        InsertWithPosition((std.ahp*)self, target, _Where, wgz(_Val));
        std.bv* result = target;
        return result;
    }

    internal static unsafe std.bv* BeginIterator(std.ahp* self, std.bv* target)
    {
        // Starts target at the node that GetMapHead returns for self's stored head.
        // BeginIteratorDirect differs by starting at the stored head itself.
        utt(target, *(long*)GetMapHead(self), (std.im*)self);
        std.bv* result = target;
        return result;
    }

    internal static unsafe std.bv* BeginIteratorDirect(std.ahp* self, std.bv* target)
    {
        utt(target, *(long*)self, (std.im*)self);
        std.bv* result = target;
        return result;
    }

    internal static unsafe std.bv* ResetIteratorHead(std.bv* self)
    {
        ClearTreeIterator((std.iv*)self);
        return self;
    }

    internal static unsafe std.StringContainer* DereferenceIterator(std.bv* self)
    {
        // Reads the element through GetIteratorValue and then passes it to CloneValue; the result
        // is what CloneValue returns.
        std.StringContainer* result = CloneValue(GetIteratorValue(self));
        return result;
    }

    internal static unsafe std.ug* ResetQueue(std.ug* self)
    {
        ClearQueueHead((std.uq*)self);
        return self;
    }

    internal static unsafe ATL.ahk* ResetLocator(ATL.ahk* self)
    {
        ClearLocatorPointer((ATL.ahq*)self);
        return self;
    }

    internal static unsafe IWbemLocator** AsLocatorPointer(ATL.ahq* self)
    {
        // Reinterprets the holder as its single stored pointer slot, so the caller can write a new
        // interface into it, for example as an out parameter.
        IWbemLocator** result = (IWbemLocator**)self;
        return result;
    }

    internal static unsafe ATL.ahr* GetLocatorInterface(ATL.ahq* self)
    {
        // Reads the stored interface pointer as is, with no null check.
        ATL.ahr* result = *(ATL.ahr**)self;
        return result;
    }

    internal static unsafe ATL.ahl* ResetServices(ATL.ahl* self)
    {
        ClearServicesPointer((ATL.ahs*)self);
        return self;
    }

    internal static unsafe IWbemServices** AsServicesPointer(ATL.ahs* self)
    {
        IWbemServices** result = (IWbemServices**)self;
        return result;
    }

    internal static unsafe ATL.aht* GetServicesInterface(ATL.ahs* self)
    {
        ATL.aht* result = *(ATL.aht**)self;
        return result;
    }

    internal static unsafe ATL.ahm* ResetEnumerator(ATL.ahm* self)
    {
        ClearEnumeratorPointer((ATL.ahu*)self);
        return self;
    }

    internal static unsafe IEnumWbemClassObject* GetEnumeratorInterface(ATL.ahu* self)
    {
        IEnumWbemClassObject* result = *(IEnumWbemClassObject**)self;
        return result;
    }

    internal static unsafe IEnumWbemClassObject** AsEnumeratorPointer(ATL.ahu* self)
    {
        IEnumWbemClassObject** result = (IEnumWbemClassObject**)self;
        return result;
    }

    internal static unsafe ATL.ahv* GetEnumeratorNode(ATL.ahu* self)
    {
        ATL.ahv* result = *(ATL.ahv**)self;
        return result;
    }

    internal static unsafe ATL.ahn* ResetClassObject(ATL.ahn* self)
    {
        ClearClassObjectPointer((ATL.ahw*)self);
        return self;
    }

    internal static unsafe IWbemClassObject* GetClassObjectInterface(ATL.ahw* self)
    {
        IWbemClassObject* result = *(IWbemClassObject**)self;
        return result;
    }

    internal static unsafe IWbemClassObject** AsClassObjectPointer(ATL.ahw* self)
    {
        IWbemClassObject** result = (IWbemClassObject**)self;
        return result;
    }

    internal static unsafe ATL.ahx* GetClassObjectNode(ATL.ahw* self)
    {
        ATL.ahx* result = *(ATL.ahx**)self;
        return result;
    }

    internal static unsafe void ClearList(std.ahy* self)
    {
        uej((std.ff*)self);
    }

    /// <summary>
    /// Zeroes the stored pointer without releasing it. Any reference held there is dropped unless
    /// it was released first.
    /// </summary>
    internal static unsafe ATL.dw* ClearComPointer(ATL.dw* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe std.eg* ConstructListFromRange(std.eg* self, std.fm* _Parg, std.fn* _Al)
    {
        umn((std.ey*)self, _Parg, _Al);
        return self;
    }

    internal static unsafe std.fn* PassAllocator(std.fn* self)
    {
        return self;
    }

    internal static unsafe std.eh* ConstructDequeFromRange(std.eh* self, std.fm* _Parg, std.fq* _Al)
    {
        umz((std.ez*)self, _Parg, _Al);
        return self;
    }

    internal static unsafe std.ek* ConstructTreeFromRange(std.ek* self, std.hx* _Parg, std.gb* _Al)
    {
        uod((std.fb*)self, _Parg, _Al);
        return self;
    }

    internal static unsafe std.bx* FindTreeEntry(std.ek* self, std.bx* target, int* _Keyval)
    {
        // abgx looks _Keyval up in self, and the node it returns becomes target's position, the
        // same way CopyTreeHead builds an iterator.
        uwg(target, abgx(self, _Keyval), (std.hz*)self);
        std.bx* result = target;
        return result;
    }

    internal static unsafe std.gb* PassComparator(std.gb* self)
    {
        return self;
    }

    internal static unsafe std.ahp* ConstructMapWithComparator(std.ahp* self, SmStricmp* _Parg, std.fq* _Al)
    {
        // The _Parg comparator is passed on, but ConstructListWithComparator does not read it;
        // only the allocator reaches uru.
        ConstructListWithComparator((std.ahy*)self, _Parg, _Al);
        return self;
    }

    internal static unsafe std.bv* InsertWithPosition(std.ahp* self, std.bv* target, std.bv _Where, std.StringContainer* _Val)
    {
        // Passes the method group mzr along with the position and value to abhi, which writes the
        // resulting position into target.
        abhi(self, target, _Where, wgz(_Val), mzr);
        std.bv* result = target;
        return result;
    }

    internal static unsafe std.hp** GetMapHead(std.ahp* self)
    {
        // The container's first 8 bytes hold its head node. usb reads a link from that node and
        // returns its address.
        std.hp** result = usb(*(long*)self);
        return result;
    }

    internal static unsafe std.StringContainer* GetIteratorValue(std.bv* self)
    {
        std.StringContainer* result = uux(*(long*)self);
        return result;
    }

    internal static unsafe std.iv* ClearTreeIterator(std.iv* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe std.uq* ClearQueueHead(std.uq* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ATL.ahq* ClearLocatorPointer(ATL.ahq* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ATL.ahs* ClearServicesPointer(ATL.ahs* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ATL.ahu* ClearEnumeratorPointer(ATL.ahu* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ATL.ahw* ClearClassObjectPointer(ATL.ahw* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe std.ahy* ConstructListWithComparator(std.ahy* self, SmStricmp* comparator, std.fq* _Al)
    {
        uru((std.ff*)self, _Al);
        return self;
    }

    internal static unsafe std.hp** GetMapRightmost(std.ahp* self)
    {
        // Same pattern as GetMapHead, but reads the link through usd.
        std.hp** result = usd(*(long*)self);
        return result;
    }

    internal static unsafe std.hp** GetMapLeftmost(std.ahp* self)
    {
        // Same pattern, reading the link through usc.
        std.hp** result = usc(*(long*)self);
        return result;
    }

    internal static unsafe void NoOpMapInsert(std.ahp* self, std._Nil nil)
    {
    }

    /// <summary>
    /// self is ignored and _Val comes back unchanged through PassValue.
    /// </summary>
    internal static unsafe std.StringContainer* FindMapValue(std.ahp* self, std.StringContainer* _Val)
    {
        std.StringContainer* result = PassValue(_Val);
        return result;
    }

    internal static unsafe std.StringContainer* FindMapNodeValue(std.ahp* self, std.hp* _Pnode)
    {
        // Takes the value from the node with uux and then applies the same pass-through as
        // FindMapValue.
        std.StringContainer* result = FindMapValue(self, uux(_Pnode));
        return result;
    }

    internal static unsafe std.bv* AdvanceIteratorSelf(std.bv* self)
    {
        AdvanceTreeIterator((std.iv*)self);
        std.bv* result = self;
        return result;
    }

    internal static unsafe std.StringContainer* PassValue(std.StringContainer* _Val)
    {
        std.StringContainer* result = _Val;
        return result;
    }

    /// <summary>
    /// Moves the iterator in place by rewriting the node pointer in its first 8 bytes. Which branch
    /// runs depends on the flag that uuw reports for the current node and for the node reached
    /// through usb.
    /// </summary>
    internal static unsafe std.iv* AdvanceTreeIterator(std.iv* self)
    {
        std.hp* parent;
        // First case: the current node's uuw flag is nonzero, so the iterator moves to the node
        // that usd links from it.
        if (*uuw(*(long*)self) != 0)
        {
            *(long*)self = *(long*)usd(*(long*)self);
        }
        else if (*uuw(*(long*)usb(*(long*)self)) == 0)
        {
            *(std.hp**)self = uuy(*(long*)usb(*(long*)self));
        }
        else
        {
            // Otherwise the walk climbs through usc links. It keeps going while the parent's flag
            // is zero and the current node is the parent's usb link, and stops at the first parent
            // where either test fails.
            while (true)
            {
                parent = *usc(*(long*)self);
                if (*uuw(parent) != 0 || *(long*)self != *(long*)usb(parent))
                {
                    break;
                }

                *(std.hp**)self = parent;
            }

            // After the climb, the iterator moves to the parent only if the node it stopped on has
            // a zero flag; otherwise it stays where the loop left it.
            if (*uuw(*(long*)self) == 0)
            {
                *(std.hp**)self = parent;
            }
        }

        std.iv* result = self;
        return result;
    }

    internal static unsafe ulong GetMaxNodeCount(std.fs* self)
    {
        ulong result = GetNodeMaxCount((std.hq*)self);
        return result;
    }

    internal static unsafe ulong GetNodeMaxCount(std.hq* _Al)
    {
        ulong result = GetNodeMaxCountLimit(_Al);
        return result;
    }

    internal static unsafe ulong GetNodeMaxCountLimit(std.hq* self)
    {
        // This fixed limit is returned whatever is passed in; GetMaxNodeCount and GetNodeMaxCount
        // both end here.
        ulong result = 288230376151711743UL;
        return result;
    }

    internal static unsafe std.hp* InsertNilWithValue(std.ahp* self, std._Nil nil, std.StringContainer* _Val)
    {
        // Creates a node holding _Val through abib on the std.ff view of self. The nil argument
        // only selects this overload.
        std.hp* result = abib((std.ff*)self, wgz(_Val));
        return result;
    }

    internal static unsafe std.bv* ForwardIterator(std.bv* _Arg)
    {
        std.bv* result = _Arg;
        return result;
    }

    internal static unsafe std.bv* ForwardIteratorCopy(std.bv* _Arg)
    {
        std.bv* result = _Arg;
        return result;
    }

    internal static unsafe void ConstructNodeValue(std.fs* self, std.StringContainer* _Ptr, std.StringContainer* _V0)
    {
        // Passes _V0 through wgz and builds the node value at _Ptr with the allocator view of
        // self.
        ConstructNodeWithAllocator((std.hq*)self, _Ptr, wgz(_V0));
    }

    internal static unsafe void ConstructNodeWithAllocator(std.hq* _Al, std.StringContainer* _Ptr, std.StringContainer* _V0)
    {
        abig(_Al, _Ptr, wgz(_V0));
    }

    internal static unsafe int ReturnZeroRoot(ATL.CComObjectRootBase* self)
    {
        int result = 0;
        return result;
    }

    internal static unsafe int ReturnZeroRootAlt(ATL.CComObjectRootBase* self)
    {
        int result = 0;
        return result;
    }

    internal static unsafe int ReturnZeroObject(ATL.ct* self)
    {
        int result = 0;
        return result;
    }

    internal static unsafe void NoOpRootObject(ATL.CComObjectRootBase* self, void* value)
    {
    }

    internal static unsafe void NoOpRoot(ATL.CComObjectRootBase* self)
    {
    }

    internal static unsafe int ClearVariant(ATL.CComVariant* self)
    {
        // Returns VariantClear's HRESULT; ClearVariantQuiet calls this and discards the result.
        int result = VariantClear((tagVARIANT*)self);
        return result;
    }

    internal static unsafe void ClearVariantQuiet(ATL.CComVariant* self)
    {
        int result = ClearVariant(self);
    }

    internal static unsafe ATL.CComVariant* InitVariant(ATL.CComVariant* self)
    {
        // All 24 bytes are zeroed before VariantInit, so any fields beyond the type tag are also
        // left zero.
        memset((void*)self, 0, 24UL);
        VariantInit((tagVARIANT*)self);
        return self;
    }

    internal static unsafe ATL.CComBSTR* AssignBstr(ATL.CComBSTR* self, ushort* pSrc)
    {
        // A null source stores a null string and skips allocation, so no error is raised in that
        // case.
        if (pSrc == null)
        {
            *(long*)self = 0L;
        }
        else
        {
            *(ushort**)self = SysAllocString(pSrc);
            // When the string just allocated by SysAllocString is found empty by IsBstrEmpty, vpw
            // is called with a fixed error code.
            if (IsBstrEmpty(self))
            {
                vpw(-2147024882);
            }
        }

        ATL.CComBSTR* result = self;
        return result;
    }

    internal static unsafe int QueryComInterface(void* pThis, ATL._ATL_INTMAP_ENTRY* pEntries, _GUID* iid, void** ppvObject)
    {
        int result = AtlInternalQueryInterface(pThis, pEntries, iid, ppvObject);
        return result;
    }

    internal static unsafe uint DecrementRefCount(int* p)
    {
        *p = *p - 1;
        uint result = (uint)(*p);
        return result;
    }

    internal static unsafe uint ReleaseObjectRef(ATL.ct* self)
    {
        uint result = DecrementRefCount((int*)self);
        return result;
    }

    internal static unsafe uint IncrementRefCount(int* p)
    {
        *p = *p + 1;
        uint result = (uint)(*p);
        return result;
    }

    internal static unsafe uint AddObjectRef(ATL.ct* self)
    {
        uint result = IncrementRefCount((int*)self);
        return result;
    }

    internal static unsafe void FinalReleaseObject(ATL.ct* self)
    {
        vsa((ATL.CComObjectRootBase*)self);
    }

    internal static unsafe _variant_t* InitVariantWrapper(_variant_t* self)
    {
        VariantInit((tagVARIANT*)self);
        return self;
    }

    internal static unsafe _variant_t* CopyVariantWrapper(_variant_t* self, _variant_t* varSrc)
    {
        // VariantCopy's HRESULT is passed to tsp before self is returned.
        tsp(VariantCopy((tagVARIANT*)self, (tagVARIANT*)varSrc));
        _variant_t* result = self;
        return result;
    }

    internal static unsafe void ChangeVariantType(_variant_t* self, ushort vartype, _variant_t* pSrc)
    {
        // A null source means convert self in place.
        if (pSrc == null)
        {
            pSrc = self;
        }

        // The call is skipped only when the source is self and its type tag, the first ushort,
        // already equals vartype. Any other case converts through VariantChangeType.
        if ((nint)self != (nint)pSrc || vartype != *(ushort*)self)
        {
            tsp(VariantChangeType((tagVARIANT*)self, (tagVARIANT*)pSrc, 0, vartype));
        }
    }

    internal static unsafe df* AttachClusProperty(df* self, ISClusProperty* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusProperty**)self = pInterface;
        if (fAddRef)
        {
            abnf(self);
        }

        return self;
    }

    internal static unsafe void ReleaseClusProperty(df* self)
    {
        abne(self);
    }

    internal static unsafe ISClusProperty* GetClusProperty(df* self)
    {
        // A zero stored pointer leads to _com_issue_error with a fixed code before the read, so
        // callers never get a null interface back while _com_issue_error does not return.
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISClusProperty* result = *(ISClusProperty**)self;
        return result;
    }

    internal static unsafe dg* AttachClusPartition(dg* self, ISClusPartition* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusPartition**)self = pInterface;
        if (fAddRef)
        {
            abnh(self);
        }

        return self;
    }

    internal static unsafe void ReleaseClusPartition(dg* self)
    {
        abng(self);
    }

    internal static unsafe ISClusPartition* GetClusPartition(dg* self)
    {
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISClusPartition* result = *(ISClusPartition**)self;
        return result;
    }

    internal static unsafe dh* AttachClusPartitions(dh* self, ISClusPartitions* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusPartitions**)self = pInterface;
        if (fAddRef)
        {
            abnj(self);
        }

        return self;
    }

    internal static unsafe void ReleaseClusPartitions(dh* self)
    {
        abni(self);
    }

    internal static unsafe ISClusPartitions* GetClusPartitions(dh* self)
    {
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISClusPartitions* result = *(ISClusPartitions**)self;
        return result;
    }

    internal static unsafe InterfaceHandle* AttachClusDisk(InterfaceHandle* self, ISClusDisk* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusDisk**)self = pInterface;
        if (fAddRef)
        {
            abnm(self);
        }

        return self;
    }

    internal static unsafe void ReleaseClusDisk(InterfaceHandle* self)
    {
        abnl(self);
    }

    internal static unsafe ISClusDisk* GetClusDisk(InterfaceHandle* self)
    {
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISClusDisk* result = *(ISClusDisk**)self;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsClusDiskNull(InterfaceHandle* self, int @null)
    {
        int isNull;
        // Returns the negation of IsInterfacePointerNull for the same arguments.
        if (!IsInterfacePointerNull(self, @null))
        {
            isNull = 1;
        }
        else
        {
            isNull = 0;
        }

        bool result = isNull != 0;
        return result;
    }

    internal static unsafe dj* CreateCluster(dj* self, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(long*)self = 0L;
        int hr = abnn(self, clsid, pOuter, dwClsContext);
        // Any negative HRESULT except one specific code is passed to _com_issue_error. That code,
        // like every success value, just returns self.
        if (hr < 0 && hr != -2147467262)
        {
            _com_issue_error(hr);
        }

        dj* result = self;
        return result;
    }

    internal static unsafe void ReleaseCluster(dj* self)
    {
        abno(self);
    }

    internal static unsafe ISCluster* GetCluster(dj* self)
    {
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISCluster* result = *(ISCluster**)self;
        return result;
    }

    internal static unsafe dk* AttachClusProperties(dk* self, ISClusProperties* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusProperties**)self = pInterface;
        if (fAddRef)
        {
            abnq(self);
        }

        return self;
    }

    internal static unsafe void ReleaseClusProperties(dk* self)
    {
        abnp(self);
    }

    internal static unsafe ISClusProperties* GetClusProperties(dk* self)
    {
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISClusProperties* result = *(ISClusProperties**)self;
        return result;
    }

    internal static unsafe dl* AttachClusResource(dl* self, ISClusResource* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusResource**)self = pInterface;
        if (fAddRef)
        {
            abns(self);
        }

        return self;
    }

    internal static unsafe dl* AssignClusResource(dl* self, dl* cp)
    {
        // Passes the pointer value stored in cp to abnr, and abnr's result becomes the return
        // value.
        dl* result = abnr(self, *(long*)cp);
        return result;
    }

    internal static unsafe dl* ResetClusResource(dl* self, int @null)
    {
        // Only a zero argument is accepted. Any nonzero value goes to _com_issue_error before abnr
        // stores a null pointer.
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }

        dl* result = abnr(self, 0L);
        return result;
    }

    internal static unsafe ISClusResource* GetClusResource(dl* self)
    {
        // Reads the stored pointer directly, including when it is zero.
        ISClusResource* result = *(ISClusResource**)self;
        return result;
    }

    internal static unsafe dm* AttachClusNodes(dm* self, ISClusNodes* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusNodes**)self = pInterface;
        if (fAddRef)
        {
            abnu(self);
        }

        return self;
    }

    internal static unsafe void ReleaseClusNodes(dm* self)
    {
        abnt(self);
    }

    internal static unsafe ISClusNodes* GetClusNodes(dm* self)
    {
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISClusNodes* result = *(ISClusNodes**)self;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasClusNodes(dm* self)
    {
        int hasValue;
        // True when a pointer is stored; no reference counting takes place.
        if (*(long*)self != 0L)
        {
            hasValue = 1;
        }
        else
        {
            hasValue = 0;
        }

        bool result = hasValue != 0;
        return result;
    }

    internal static unsafe dn* AttachClusResGroups(dn* self, ISClusResGroups* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusResGroups**)self = pInterface;
        if (fAddRef)
        {
            abnw(self);
        }

        return self;
    }

    internal static unsafe void ReleaseClusResGroups(dn* self)
    {
        abnv(self);
    }

    internal static unsafe ISClusResGroups* GetClusResGroups(dn* self)
    {
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISClusResGroups* result = *(ISClusResGroups**)self;
        return result;
    }

    internal static unsafe dp* AttachClusResTypes(dp* self, ISClusResTypes* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusResTypes**)self = pInterface;
        if (fAddRef)
        {
            abny(self);
        }

        return self;
    }

    internal static unsafe void ReleaseClusResTypes(dp* self)
    {
        abnx(self);
    }

    internal static unsafe ISClusResTypes* GetClusResTypes(dp* self)
    {
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISClusResTypes* result = *(ISClusResTypes**)self;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsClusResTypesNull(dp* self, int @null)
    {
        // A nonzero argument goes to _com_issue_error first. After that the result is true only
        // when the stored pointer is zero.
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }

        int isNull;
        if (*(long*)self == 0L)
        {
            isNull = 1;
        }
        else
        {
            isNull = 0;
        }

        bool result = isNull != 0;
        return result;
    }

    internal static unsafe dq* AttachClusResDependencies(dq* self, ISClusResDependencies* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusResDependencies**)self = pInterface;
        if (fAddRef)
        {
            aboa(self);
        }

        return self;
    }

    internal static unsafe dq* AssignClusResDependencies(dq* self, dq* cp)
    {
        // Same pattern as AssignClusResource, but through abnz.
        dq* result = abnz(self, *(long*)cp);
        return result;
    }

    internal static unsafe dq* ResetClusResDependencies(dq* self, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }

        // Stores a null pointer through abnz once the argument check has passed.
        dq* result = abnz(self, 0L);
        return result;
    }

    internal static unsafe ISClusResDependencies* GetClusResDependencies(dq* self)
    {
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISClusResDependencies* result = *(ISClusResDependencies**)self;
        return result;
    }

    internal static unsafe dr* AttachClusResGroup(dr* self, ISClusResGroup* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusResGroup**)self = pInterface;
        if (fAddRef)
        {
            aboc(self);
        }

        return self;
    }

    internal static unsafe dr* AssignClusResGroup(dr* self, dr* cp)
    {
        // Passes cp's stored pointer to abob and returns abob's result.
        dr* result = abob(self, *(long*)cp);
        return result;
    }

    internal static unsafe dr* ResetClusResGroup(dr* self, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }

        // Same zero-argument rule as ResetClusResource, then abob stores a null pointer.
        dr* result = abob(self, 0L);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasClusResGroup(dr* self)
    {
        int hasValue;
        if (*(long*)self != 0L)
        {
            hasValue = 1;
        }
        else
        {
            hasValue = 0;
        }

        bool result = hasValue != 0;
        return result;
    }

    internal static unsafe ds* AttachClusNode(ds* self, ISClusNode* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusNode**)self = pInterface;
        if (fAddRef)
        {
            aboe(self);
        }

        return self;
    }

    internal static unsafe void ReleaseClusNode(ds* self)
    {
        abod(self);
    }

    internal static unsafe ISClusNode* GetClusNode(ds* self)
    {
        if (*(long*)self == 0L)
        {
            _com_issue_error(-2147467261);
        }

        ISClusNode* result = *(ISClusNode**)self;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasClusNode(ds* self)
    {
        int hasValue;
        if (*(long*)self != 0L)
        {
            hasValue = 1;
        }
        else
        {
            hasValue = 0;
        }

        bool result = hasValue != 0;
        return result;
    }

    internal static unsafe ResourceTypeHandle* AttachClusResType(ResourceTypeHandle* self, ISClusResType* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *(ISClusResType**)self = pInterface;
        if (fAddRef)
        {
            abog(self);
        }

        return self;
    }

    internal static unsafe void ReleaseClusResType(ResourceTypeHandle* self)
    {
        // Releases the held interface through abof.
        abof(self);
    }
}
