/*
 * Two small control structures that are both driven by per-tick calls. The behaviour tree is a set
 * of linked nodes (parent, first child, next sibling). CSimpleBT.Update runs only the node under
 * its cursor, and BTNode.Excute either steps down to a first child or hands the cursor to a
 * sibling or the parent, based on DONE or FAILED. When a parentless node finishes, the whole tree
 * is reset. The state machine keeps enum-keyed tables of transitions and of entry, exit and update
 * handlers, plus a parameter table with named snapshots. Init must run before any event, and
 * queued events are handled at the end of each Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

#region BT
/// <summary>
/// One tree node. A node only advances while it is under its tree's cursor. Condition and action
/// nodes never change their own state here, so something else must set them to DONE or FAILED
/// before the cursor moves past them.
/// </summary>
public class BTNode
{
	public BTNodeType nodeType;					//该节点类型
	public BTExcutionState state;				//该节点状态

	/// <summary>
	/// Needed so Excute can move the tree's shared cursor and reset the whole tree.
	/// </summary>
	public CSimpleBT pBT;						//该节点属于哪颗BT

	public BTNode pParent;						//父节点， 如果是顶层Selector、顶层Sequence， 则父节点为NULL
	public BTNode pChildren;					//第一个子节点
	/// <summary>
	/// Siblings form a singly linked list. The last child has pNext null, and that is what makes
	/// its parent finish.
	/// </summary>
	public BTNode pNext;						//当前所在层的下一个节点

	/*
	 * 1、当父节点是OR节点时：
	 * 1.1、有下节点，则设置下一个节点Working，本节点为Failed
	 * 1.2、没下节点，则父节点Failed，父节点的下节点为Working
	 * 
	 * 2、当父节点是SEQ节点时：
	 * 2.1、有下节点，则设置下一个节点Working，本节点为Done
	 * 2.2、没下节点，则父节点Done，父节点的下节点为Working
	 */
	public void Excute()
    {
        // A finished parentless node restarts the tree: Reset puts every registered node back in
        // INIT and the cursor on the root. Because of this early return, the sibling/parent step
        // below only ever runs on nodes that have a parent.
        if (pParent == null)
        {
            if (state == BTExcutionState.DONE || state == BTExcutionState.FAILED)
            {
                pBT.Reset();
                return;
            }
        }
		// 1、设置当前节点为working
		if (BTExcutionState.INIT == state)
		{
			switch (nodeType)
			{
				case BTNodeType.SELECTOR:
				case BTNodeType.SEQUENCE:
				{
					// A composite with children sends the cursor to its first child and waits in
					// WORKING until a child marks it and gives the cursor back.
					if (null != pChildren)
					{
						pBT.pCursor = pChildren;
						state = BTExcutionState.WORKING;
					}
					else if (null == pParent)
                    {
                        // An empty root finishes at once, and the next Update sees it DONE and
                        // resets the tree.
                        state = BTExcutionState.DONE;
                        return;
                    }
                    else if (pParent.nodeType == BTNodeType.SELECTOR)
                    {
						// An empty composite counts as a failed option under a selector and as a
						// completed step under a sequence, and step 2 below passes that result on
						// in this same call.
						state = BTExcutionState.FAILED;
					}
                    else if (pParent.nodeType == BTNodeType.SEQUENCE)
                    {
						state = BTExcutionState.DONE;
					}
					break;
				}
				// Leaf nodes stay in INIT and keep the cursor, so repeated calls do nothing until
				// their state becomes DONE or FAILED.
				case BTNodeType.CONDITION:
				{
					break;
				}
				case BTNodeType.ACTION:
				{
					break;
				}
				default:
					break;
			}
		}
        else if (state == BTExcutionState.WORKING)
        {

        }


		//2、设置父节点或下一个节点为work
		if (BTExcutionState.DONE == state)
		{
			// Worked example: sequence S has children A and B. S in INIT moves the cursor to A.
			// Once A is DONE the cursor goes to B, and once B is DONE, S is marked DONE and gets
			// the cursor. Under a selector, one DONE child ends the selector as DONE.
			if (pParent.nodeType == BTNodeType.SELECTOR)
			{
				pParent.state = BTExcutionState.DONE;
				// The parent gets the cursor already marked, so its next call skips the INIT
				// branch and passes the result one level up, or resets the tree if it is the root.
				pBT.pCursor = pParent;
			}
			else if (pParent.nodeType == BTNodeType.SEQUENCE)
			{
				if (null != pNext)
				{
					pBT.pCursor = pNext;
				}
				else
				{
					pParent.state = BTExcutionState.DONE;
					pBT.pCursor = pParent;
				}
			}
            return;
		}
		else if (BTExcutionState.FAILED == state)
		{
			// Under a selector, a failed child lets the next sibling try, and the selector fails
			// only after its last child fails. Under a sequence, one failure fails the parent at
			// once.
			if (pParent.nodeType == BTNodeType.SELECTOR)
			{
				if (null != pNext)
				{
					pBT.pCursor  = pNext;
				}
				else
				{
					pParent.state = BTExcutionState.FAILED;
					pBT.pCursor = pParent;
				}
			}
			else if (pParent.nodeType == BTNodeType.SEQUENCE)
			{
				pParent.state = BTExcutionState.FAILED;
				pBT.pCursor = pParent;
			}
            return;
		}
	}
}

/// <summary>
/// Update calls straight through pCursor, so the cursor must be placed (for example by Reset)
/// before the first Update.
/// </summary>
public class CSimpleBT
{
	public BTNode pRoot;		//该BT的根节点
	public BTNode pCursor;		//该游标指向负责执行的节点

	/// <summary>
	/// Reset only returns the nodes in this list to INIT, so every node of the tree has to be added
	/// here.
	/// </summary>
	public List<BTNode> pNodes = new List<BTNode>();

	//-------------------------------------------------------------------
	public void Reset()
	{
        foreach (BTNode node in pNodes)
        {
            node.state = BTExcutionState.INIT;
        }
        pCursor = pRoot;
	}

    public void Update()
    {
        pCursor.Excute();
    }
}
#endregion

#region FSM
/// <summary>
/// Dictionary key pairing a state with an event. The hash is built from each enum's type name and
/// value text, so same-named values of different enum types hash apart, which agrees with Equals,
/// since enum equality compares type and value. Both members are dereferenced, so neither may be
/// null.
/// </summary>
public struct TransitionKey
{
	public readonly Enum fromStateValue;
	public readonly Enum eventValue;
	
	public TransitionKey(Enum fromStateValue, Enum eventValue)
	{
		this.fromStateValue = fromStateValue;
		this.eventValue = eventValue;
	}
	
	public override int GetHashCode()
	{
		StringBuilder builder = new StringBuilder();
		
		builder.Append(fromStateValue.GetType().ToString());
		builder.Append(".");
		builder.Append(fromStateValue.ToString());
		builder.Append("_");
		builder.Append(eventValue.GetType().ToString());
		builder.Append(".");
		builder.Append(eventValue.ToString());
		
		return builder.ToString().GetHashCode();
	}
	
	public override bool Equals(object ob)
	{
		if (ob is TransitionKey)
		{
			TransitionKey key = (TransitionKey)ob;
			return this.fromStateValue.Equals(key.fromStateValue) && this.eventValue.Equals(key.eventValue);
		}
		
		return false;
	}
}

/// <summary>
/// Target state and optional callback for one transition.
/// </summary>
public class TransitionValue
{
	public EventAction action;
	public Enum toStateValue;
	
	public TransitionValue(Enum toStateValue, EventAction action)
	{
		this.toStateValue = toStateValue;
		this.action = action;
	}
}
	
/// <summary>
/// Enum-valued state machine. Registering a handler again for the same state, or for the same
/// state-event pair, replaces the earlier one.
/// </summary>
public class CSimpleFSM
{
	public event EventAction TransitionEvent;
	public event EntryAction EnterStateEvent;
	public event ExitAction LeaveStateEvent;
	public event FSMEventHandler FSMEvent;
	
	private Enum _currentState;
	
	private InitAction _initAction;
	private UpdateAction _preUpdate;
	private UpdateAction _lateUpadate;
	
	private Dictionary<TransitionKey, TransitionValue> _transitions = new Dictionary<TransitionKey, TransitionValue>();
	private Dictionary<Enum, EntryAction> _entrys = new Dictionary<Enum, EntryAction>();
	private Dictionary<Enum, ExitAction> _exits = new Dictionary<Enum, ExitAction>();
	private Dictionary<Enum, UpdateAction> _stateUpdates = new Dictionary<Enum, UpdateAction>();
	
	private Queue<Enum> _eventQueue = new Queue<Enum>();
	
	/// <summary>
	/// Free-form values shared by handlers; snapshots keep copies of this table under a name.
	/// </summary>
	private Hashtable _paramTable = new Hashtable();
	private Hashtable _paramTableSnapshots = new Hashtable();
	
	#region params API
	public bool ExistParam(string key)
	{
		return _paramTable.Contains(key);
	}
	
	public void StoreParam<T>(string key, T value)
	{
		if (_paramTable.Contains(key))
		{
			_paramTable[key] = value;
		}
		else
		{
			_paramTable.Add(key, value);
		}
	}
	
	public T GetParam<T>(string key)
	{
		// A stored value of another type makes this cast throw; a missing key gives default(T).
		if (_paramTable.Contains(key))
			return (T)_paramTable[key];
		
		return default(T);
	}
	
	public void RemoveParam(string key)
	{
		if (_paramTable.Contains(key))
		{
			_paramTable.Remove(key);
		}
	}
	
	
	public void TakeParamSnapshot(string name)
	{
		// Hashtable.Clone is a shallow copy. Later StoreParam calls do not alter the snapshot, but
		// objects stored by reference are shared.
		_paramTableSnapshots[name] = _paramTable.Clone();
	}
	
	public bool ApplyParamSnapshot(string name)
	{
		if (_paramTableSnapshots.Contains(name))
		{
			// Cloned again so that edits made after applying do not reach the snapshot, which can
			// then be applied any number of times.
			_paramTable = (Hashtable)((Hashtable)_paramTableSnapshots[name]).Clone();
			return true;
		}
			
		return false;
	}
	
	
	public void DropParamSnapshot(string name)
	{
		 if (_paramTableSnapshots.Contains(name))
			 _paramTableSnapshots.Remove(name);
	}
	#endregion
	
	#region setup API
	public void AddInit(InitAction init)
	{
		_initAction = init;
	}
	public void AddPreUpdate(UpdateAction preUpdate)
	{
        this._preUpdate = preUpdate;
	}

    public void AddUpdate(Enum state, UpdateAction action)
    {
        _stateUpdates[state] = action;
    }

    public void AddLateUpdate(UpdateAction lateUpdate)
    {
        this._lateUpadate = lateUpdate;
    }

    public void AddTransistion(Enum fromStateValue, Enum eventValue, Enum toStateValue, EventAction action)
    {
		TransitionKey key = new TransitionKey(fromStateValue, eventValue);
		TransitionValue val = new TransitionValue(toStateValue, action);

		_transitions[key] = val;
	}
	
    public void AddEntry(Enum state, EntryAction action)
    {
		_entrys[state] = action;
	}
	
    public void AddExit(Enum state, ExitAction action)
    {
		_exits[state] = action;
	}
	#endregion
	
    /// <summary>
    /// Runs the init action, then the entry handler and EnterStateEvent for the first state, then
    /// sets it; no exit handler runs. Until this is called the current state is null, and
    /// TriggerEvent would throw while hashing a key with a null state.
    /// </summary>
    public void Init(Enum initState)
    {
        if (_initAction != null)
        {
            _initAction(initState);
        }

		if (_entrys.ContainsKey(initState))
		{
			EntryAction entryAction = _entrys[initState];
			
			if (entryAction != null)
				entryAction(initState);
			
			if (EnterStateEvent != null)
				EnterStateEvent(initState);
		}
		_currentState = initState;
	}
	
    /// <summary>
    /// Deferred until the end of the next Update, after all update handlers have run.
    /// </summary>
    public void TriggerEventQueued(Enum eventValue)
    {
		_eventQueue.Enqueue(eventValue);
	}
	
	/// <summary>
	/// Immediate dispatch. FSMEvent fires for every event, even one with no matching transition,
	/// and nothing else happens for such an event.
	/// </summary>
	public void TriggerEvent(Enum eventValue)
	{
		if (FSMEvent != null)
			FSMEvent(eventValue);

        bool isStateChange = false;
		
        TransitionKey key = new TransitionKey(_currentState, eventValue);
		
		if (_transitions.ContainsKey(key))
		{
			TransitionValue val = _transitions[key];
            // isStateChange is true for a transition back into the same state: the action still
            // runs, but exit and entry handlers are skipped and the current state is kept.
            if (key.fromStateValue.Equals(val.toStateValue))
            {
                isStateChange = true;
            }

            if (!isStateChange && _exits.ContainsKey(key.fromStateValue))
            {
				ExitAction exitAction = _exits[key.fromStateValue];
				
				if (exitAction != null)
					exitAction(key.fromStateValue);
				
				if (LeaveStateEvent != null)
					LeaveStateEvent(key.fromStateValue);
			}
			
			// TransitionEvent only fires when the transition has its own action. The order is
			// exit, action, entry, then the switch, so every callback still sees the old
			// CurrentState.
			if (val.action != null)
			{
				val.action(key.fromStateValue, key.eventValue, val.toStateValue);
				
				if (TransitionEvent != null)
					TransitionEvent(key.fromStateValue, key.eventValue, val.toStateValue);
			}
			
			if (!isStateChange && _entrys.ContainsKey(val.toStateValue))
			{
				EntryAction entryAction = _entrys[val.toStateValue];
				
				if (entryAction != null)
					entryAction(val.toStateValue);
				
				if (EnterStateEvent != null)
					EnterStateEvent(val.toStateValue);
			}
			
            if (!isStateChange)
            {
                _currentState = val.toStateValue;
            }
		}
	}
	
	
	public void Update()
    {
        if (_preUpdate != null)
            _preUpdate(_currentState);

        // The null check skips per-state updates before Init or after Clear.
        if (_currentState != null && _stateUpdates.ContainsKey(_currentState))
        {
            _stateUpdates[_currentState](_currentState);
        }

        if (_lateUpadate != null)
            _lateUpadate(_currentState);
		
		// Count is read again on each pass, so events queued by handlers during this loop are also
		// handled in the same Update.
		while (_eventQueue.Count > 0)
		{
			TriggerEvent(_eventQueue.Dequeue());
		}
	}
	
	public void Clear()
	{
        // Subscribers to the public events are kept; everything else is emptied, and Init is
        // needed again before events.
        _currentState = null;

        _initAction = null;
        _preUpdate = null;
        _lateUpadate = null;
        _transitions.Clear();
        _entrys.Clear();
        _exits.Clear();
        _stateUpdates.Clear();
		
		_eventQueue.Clear();
		_paramTable.Clear();
		_paramTableSnapshots.Clear();
	}

	public Enum CurrentState { get { return _currentState;}}
}
#endregion
