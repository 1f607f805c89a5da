/*
 * Runs a character-driven state machine whose transitions are keyed by a source state plus a
 * regular-expression pattern and lead to a destination state. Callers fill TransitionTable, set
 * InitialState and ErrorState, then feed characters one at a time through ProcessCharacter.
 * ProcessCharacter moves CurrentState, and it updates PreviousState and raises StateTransitioned
 * only when the state really changes. A character with no matching entry puts the machine in
 * ErrorState and yields false. Until Reset is called, the current and previous states hold
 * default(TState).
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace ExpressionParser
{
    public delegate void ErrorHandler(NDFAErrorArgs e);

    public delegate int StateComparer<TState>(TState stateA, TState stateB) where TState : IComparable;

    /// <summary>
    /// Non-Deterministic Finite Automota
    /// </summary>
    public class NDFA<TState> where TState : IComparable
    {
        #region Fields
        private List<TState> _allStates;
        private TState _initialState;
        private List<TState> _acceptStates;
        private TState _errorState;
        private TState _currentState;
        /// <summary>
        /// Keys are TRec instances, which do not override Equals or GetHashCode, so two entries
        /// with the same state and pattern are both kept, and each is found only through its own
        /// instance.
        /// </summary>
        private Dictionary<TRec<TState>, TState> _transitionTable;
        private StateComparer<TState> _stateComparerMethod = null;
        private ErrorHandler _errorHandler = null;
        private bool _stateTransitioned = false;
        private TState _previousState;
        #endregion

        #region Constructors
        public NDFA()
        {
            _transitionTable = new Dictionary<TRec<TState>, TState>();
            _allStates = new List<TState>();
            _acceptStates = new List<TState>();
        }
        #endregion

        #region Public Properties
        public List<TState> AllStates
        {
            get
            {
                return _allStates;
            }
        }

        public TState InitialState
        {
            get
            {
                return _initialState;
            }
            set
            {
                _initialState = value;
            }
        }

        public List<TState> AcceptStates
        {
            get
            {
                return _acceptStates;
            }
        }

        public TState ErrorState
        {
            get
            {
                return _errorState;
            }
            set
            {
                _errorState = value;
            }
        }

        public TState CurrentState
        {
            get
            {
                return _currentState;
            }
        }

        public bool StateTransitioned
        {
            get
            {
                return _stateTransitioned;
            }
        }

        public TState PreviousState
        {
            get
            {
                return _previousState;
            }
        }

        public Dictionary<TRec<TState>, TState> TransitionTable
        {
            get
            {
                return _transitionTable;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Does not clear StateTransitioned; the next ProcessCharacter call does that.
        /// </summary>
        public void Reset()
        {
            _currentState = _initialState;
            _previousState = _initialState;
        }

        public void SetStateComparer(StateComparer<TState> sc)
        {
             _stateComparerMethod = sc;
        }

        public void SetErrorHandler(ErrorHandler eh)
        {
            _errorHandler = eh;
        }

        /// <summary>
        /// Example: in state A with entries (A, "[0-9]") to B and (A, "[a-z]") to A, the character
        /// '7' moves to B with the flag true and previous state A. 'x' keeps A and returns true
        /// with the flag false. '#' matches nothing, so the machine moves to the error state and
        /// the call returns false.
        /// </summary>
        public bool ProcessCharacter(char c)
        {
            _stateTransitioned = false;
            
            // The first matching entry in the dictionary's key enumeration wins, so when patterns
            // from one state overlap, the entry that enumerates earlier decides.
            foreach (TRec<TState> entry in _transitionTable.Keys)
            {
                if (entry.State.CompareTo(_currentState) == 0 && Regex.IsMatch(c.ToString(), entry.MatchPattern))
                {
                    if (entry.State.CompareTo(_errorState) == 0)
                    {
                        return false;
                    }
                    else
                    {
                        // A self-loop returns true but leaves PreviousState and the flag
                        // untouched.
                        if (_transitionTable[entry].CompareTo(_currentState) != 0)
                        {
                            _stateTransitioned = true;
                            _previousState = _currentState;
                            _currentState = _transitionTable[entry];
                        }

                        return true;
                    }
                }
            }

            _currentState = _errorState;
            return false;
        }
        #endregion

        #region Private Classes
        /// <summary>
        /// Transition key: a source state and a pattern tested against the single character turned
        /// into a string; the pattern is not anchored, but the input is only one character long.
        /// </summary>
        public class TRec<T> where T : IComparable
        {
            public T State;
            public string MatchPattern;

            private TRec()
            { }

            public TRec(T state, string matchPattern)
            {
                State = state;
                MatchPattern = matchPattern;
            }
        }
        #endregion
    }  
}
