/*
 * Keeps up to a fixed number of InstanceBase objects behind one InstanceDef and sends each Call to
 * one of them. Call holds an InstanceAcquisition, whose Acquire picks a record from _pool under
 * SyncRoot and whose Dispose releases it. Acquire tries an idle record first, then an empty or new
 * slot, and otherwise shares the least busy record. Release recycles records that are flagged by
 * RecycleOnIdle or older than the recycle interval. Times are Stopwatch ticks converted by
 * MsecToTick, where -1 means disabled. A timer retires long-idle records, and failed calls may be
 * retried RetryCount times, with CallRetry deciding the outcome.
 */
using System;
using WebAlvetor.TaskGarden;
using System.Diagnostics;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core {
	internal sealed class PoolBase : InstanceDef {
		#region Inner Classes

		/// <summary>
		/// Bookkeeping for one pooled instance, read and written under the pool's SyncRoot.
		/// CreateTime and AccessTime are Stopwatch timestamps, and RefCount counts the acquisitions
		/// holding the record. RecycleOnIdle is a level: 0 keeps the record, 1 recycles it once
		/// RefCount reaches zero, and 2 makes Acquire recycle it even while it is in use.
		/// </summary>
		private sealed class InstanceRecord : IDisposable {
			public readonly InstanceBase	Instance;
			public readonly long			CreateTime;
			public long 					AccessTime;
			public int 						RefCount;
			public int 						RecycleOnIdle;

			public InstanceRecord(InstanceBase inst, long createTime) {
				this.Instance   = inst;
				this.CreateTime = createTime;
			}

			public void Dispose() => Instance.Dispose();
		}

		/// <summary>
		/// Holds at most one record for one Call. _index is the record's slot in _pool, or -1 when
		/// nothing is held. Acquire may run again on every retry and keeps the same record while it
		/// is still fit.
		/// </summary>
		private sealed class InstanceAcquisition : IDisposable {
			private PoolBase	_parent;
			private int		_index;
			private InstanceRecord _r;

			public InstanceAcquisition(PoolBase parent) {
				_parent = parent;
				_index 	= -1;
			}

			public void Dispose() {
				if (_r == null) return;

				lock (_parent.SyncRoot) {
					// The slot may have been recycled and refilled since Acquire. The count is
					// only touched if the slot still holds this very record; otherwise that record
					// was already disposed and is simply forgotten.
					if (object.ReferenceEquals(_parent._pool[_index], _r)) {
						_r.AccessTime = Stopwatch.GetTimestamp();
						_r.RefCount--;
						if (_r.RefCount == 0) {
							// The last release recycles the record when it is flagged or when its
							// age exceeds _recycleInterval. For example, with RecycleInterval at
							// 60000 ms, a record created 61 s ago is disposed here even though it
							// worked.
							if (_r.RecycleOnIdle != 0 || (_parent._recycleInterval >= 0 && _r.AccessTime - _r.CreateTime > _parent._recycleInterval)) {
								_parent.Recycle(_index, _r);
							}
						}
					}
				}

				_index = -1;
				_r = null;
			}

			/// <summary>
			/// Only raises the level and never lowers it; zero and negative values are ignored, so
			/// a later 1 cannot undo a 2.
			/// </summary>
			public void SetRecycleOnIdle(int v) {
				if (_r == null) return;
				if (v <= 0) return;
				
				lock (_parent.SyncRoot) {
					if (_r.RecycleOnIdle < v) _r.RecycleOnIdle = v;
				}
			}

			public InstanceRecord Acquire() {
				lock (_parent.SyncRoot) {
					_parent.EnsureTemplate();

					// On a retry the held record is reused unless it is flagged, or it is the sole
					// holder and past the recycle interval. Otherwise this acquisition drops its
					// reference. The record is recycled at once if no one else holds it or it is
					// at level 2.
					if (_r != null) {
						_r.AccessTime = Stopwatch.GetTimestamp();
						if (_r.RecycleOnIdle == 0) {
							if (_r.RefCount != 1 || _parent._recycleInterval < 0 || _r.AccessTime - _r.CreateTime <= _parent._recycleInterval) {
								return _r;
							}
						}

						_r.RefCount--;
						if (_r.RefCount == 0 || _r.RecycleOnIdle == 2) {
							_parent.Recycle(_index, _r);
							_index = -1;
							_r = null;
						}
					}

					InstanceRecord idle = null;
					int nullIdx = -1, leastBusyIdx = -1;
					InstanceRecord leastBusy = null;
					// Round-robin scan of the first _count slots, starting at _pointer. Level-2
					// records and expired idle records are recycled, the first empty slot is
					// remembered, and the first idle record ends the scan. Among busy records, the
					// least busy one is tracked.
					if (_parent._count > 0) {
						if (_parent._pointer >= _parent._count) _parent._pointer = 0;
						_index = _parent._pointer;
						do {
							idle = _parent._pool[_index];
							if (idle != null) {
								if (idle.RecycleOnIdle == 2 || (idle.RefCount == 0 && _parent._recycleInterval >= 0 && (idle.AccessTime - idle.CreateTime > _parent._recycleInterval))) {
									_parent.Recycle(_index, idle);
									idle = null;
								}
							}
							if (idle == null) {
								if (nullIdx < 0) nullIdx = _index;
							} else {
								if (idle.RefCount == 0) break;

								// Least busy prefers the lowest RecycleOnIdle level first, then
								// the lowest RefCount at an equal or lower level. For example, a
								// level-0 record with 3 holders beats a level-1 record with 1
								// holder.
								if (leastBusy == null || idle.RecycleOnIdle < leastBusy.RecycleOnIdle || (idle.RefCount < leastBusy.RefCount && idle.RecycleOnIdle <= leastBusy.RecycleOnIdle)) {
									leastBusy = idle;
									leastBusyIdx = _index;
								}
							}

							if (++_index >= _parent._count) _index = 0;
						} while (_index != _parent._pointer);
					}
					
					// No idle record was found, so the first empty slot is reused. If there is
					// none, a new slot is appended while the array has room, because nullIdx stays
					// -1 and AddNewInstance runs. Once the array is full, the least busy record is
					// shared.
					if (idle == null || idle.RefCount != 0) {

						_index = nullIdx >= 0 || _parent._count < _parent._pool.Length ? nullIdx : leastBusyIdx;
						if (_index < 0) {
							_index = _parent.AddNewInstance();
						} else if (_index == nullIdx) {
							_parent._pool[_index] = _parent.NewInstanceRecord();
						} else {
							_index = leastBusyIdx;
						}
						idle = _parent._pool[_index];
					}

					_r = idle;

					// The next scan starts just after the chosen slot, which spreads calls
					// round-robin.
					_parent._pointer = _index + 1;
					if (_parent._pointer >= _parent._count) _parent._pointer = 0;

					idle.AccessTime = _index == leastBusyIdx ? Stopwatch.GetTimestamp() : idle.CreateTime;
					idle.RefCount++;
					
					return idle;
				}
			}
		}

		#endregion

		internal object Target;
		
		/// <summary>
		/// Lock for _pool, _count, _pointer, the idle timer and every record's counters.
		/// </summary>
		internal object SyncRoot;

		/// <summary>
		/// _pool has a fixed length equal to poolSize. _count is the high-water mark of used slots
		/// and may include nulls left by recycling. _pointer is where the next scan starts.
		/// </summary>
		private InstanceRecord[] _pool;
		private int _count;
		private int _pointer;
		
		// call-level
		private int  _retryCount;
		private bool _sequential;
		
		// instance-level
		private int	 _timeout;
		/// <summary>
		/// Each interval is kept both as milliseconds, as set, and as Stopwatch ticks for
		/// comparisons; -1 disables it.
		/// </summary>
		private long _recycleIntervalMs,    _recycleInterval;
		private long _idleTimeoutMs,	    _idleTimeout;

		private Timer _idleTimer;
		private int   _idleRetireEmptyTries;

		public PoolBase(BasicFormatterCache cache, Func<object> factory, InstanceStartInfo info, ITemplate template, bool ownTemplate, int poolSize) 
			: base(cache, factory, info, template, ownTemplate) {

			_pool = new InstanceRecord[poolSize];

			// things default defaults, but just to be sure...

			_timeout              =  -1;
			_recycleIntervalMs    =  -1;
			_recycleInterval      =  -1;

			// The idle timeout defaults to ten minutes, which is 600000 ms.
			_idleTimeoutMs        = 10 * 60 * 1000;
			_idleTimeout          = MsecToTick(_idleTimeoutMs);
		}

		public override void Dispose() {

			lock (SyncRoot) {
				if (_idleTimer != null) _idleTimer.Dispose();

				for (int i = 0; i < _count; i++) {
					InstanceRecord r = _pool[i];
					if (r != null) RecycleInternal(i, r);
				}
			}
			
			base.Dispose();
		}

		public int Size { get {	return _pool.Length; } }

		public int RetryCount {
			get { return _retryCount; }
			set { _retryCount = value; }
		}
		public bool Sequential {
			get { return _sequential; }
			set { _sequential = value; }
		}

		public int? Timeout {
			get { return _timeout < 0 ? null : (int?)_timeout; }
			set { _timeout = value.GetValueOrDefault(-1); }
		}
		public long? RecycleInterval {
			get { return _recycleIntervalMs  < 0 ? null : (long?)_recycleIntervalMs; }
			set {
				_recycleIntervalMs = value.GetValueOrDefault(-1);
				_recycleInterval   = MsecToTick(_recycleIntervalMs);
			}
		}
		public long? IdleTimeout {
			get { return _idleTimeoutMs <  0 ? null : (long?)_idleTimeoutMs; }
			set {
				long v = value.GetValueOrDefault(-1);
				if (v == _idleTimeoutMs) return;

				_idleTimeoutMs = v;
				_idleTimeout   = MsecToTick(_idleTimeoutMs);

				lock (SyncRoot) {
					if (_idleTimer != null) {
						
						_idleTimer.Dispose(); 
						RetireIdleInstances(null);
					}

					if (_idleTimer != null) {
						_idleTimer = null;
						if (_idleTimeoutMs >= 0) {
							_idleTimer = new Timer(RetireIdleInstances, null, _idleTimeoutMs, _idleTimeoutMs);
						} else {
							_idleRetireEmptyTries = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// As a side effect, _count shrinks to just past the last non-null slot, so trailing empty
		/// slots drop out of later scans. For example, slots [A, null, B, null] give 2 and set
		/// _count to 3.
		/// </summary>
		public int CountNonNull {	// the number of instances that have been constructed but not recycled
			get {
				int c = 0;

				lock (SyncRoot) {
					int usedEnd = 0;

					int i;
					for (i = 0; i < _count; i++) {
						if (_pool[i] != null) {
							c++;
							usedEnd = i + 1;
						}
					}

					_count = usedEnd;
				}
				
				return c;
			}
		}

		/// <summary>
		/// Trims _count the same way CountNonNull does.
		/// </summary>
		public int CountStarted { // the number of started instances
			get {
				int c = 0;

				lock (SyncRoot) {
					int usedEnd = 0;

					int i;
					for (i = 0; i < _count; i++) {
						if (_pool[i] != null) {
							if (_pool[i].Instance.Started) c++;
							usedEnd = i + 1;
						}
					}

					_count = usedEnd;
				}
				
				return c;
			}
		}

		/// <summary>
		/// Multiplies before dividing while v times Frequency fits in a long, and falls back to
		/// double arithmetic for larger values. Negative or unrepresentable input gives -1. For
		/// example, with Frequency at 10,000,000, 1500 ms becomes 15,000,000 ticks.
		/// </summary>
		static long MsecToTick(long v) {
			if (v >= 0) {
				if (v <= long.MaxValue / Stopwatch.Frequency) {
					return v * Stopwatch.Frequency / 1000L;
				} else if (Stopwatch.Frequency <= 1000 || v <= long.MaxValue * 1000D / Stopwatch.Frequency) {
					return (long)(((double)v) * Stopwatch.Frequency / 1000D);
				}
			}
			return -1L;
		}

		public event CallRetryEventHandler CallRetry;

		/// <summary>
		/// Idle recycles only unheld records. AllWhenBecomeIdle recycles idle records now, flags
		/// busy ones at level 1 and counts both. All disposes every record, even those in use. The
		/// return value is the number of records affected.
		/// </summary>
		public int RecycleInstances(InstanceStateCondition condition) {
			int num = 0;

			switch (condition) {
				case InstanceStateCondition.Idle: {
					lock (SyncRoot) {
						int c = _count;
						for (int i = 0; i < c; i++) {
							InstanceRecord r = _pool[i];
							if (r != null && r.RefCount == 0) {
								Recycle(i, r);
								num++;
							}
						}
					}
					break;
				}
				case InstanceStateCondition.AllWhenBecomeIdle: {
					lock (SyncRoot) {
						int c = _count;
						for (int i = 0; i < c; i++) {
							InstanceRecord r = _pool[i];
							if (r != null) {
								if (r.RefCount == 0) {
									Recycle(i, r);
								} else if (r.RecycleOnIdle < 1) {
									r.RecycleOnIdle = 1;
								}
								num++;
							}
						}
					}
					break;
				}
				case InstanceStateCondition.All: {
					lock (SyncRoot) {
						int c = _count;
						for (int i = 0; i < c; i++) {
							InstanceRecord r = _pool[i];
							if (r != null) {
								Recycle(i, r);
								num++;
							}
						}
					}
					break;
				}
				default: break;
			}

			return num;
		}

		/// <summary>
		/// Appends a record at _count and returns its index; throws once every slot has been used.
		/// </summary>
		private int AddNewInstance() {
			if (_count >= _pool.Length) throw new CoreException(am.bkh(-421378395)); // out of pool

			_pool[_count] = NewInstanceRecord();
			return _count++;
		}

		/// <summary>
		/// Each record gets its own InstanceBase sharing the pool's cache, factory, start info,
		/// template and Timeout. The idle timer starts lazily with the first record while the idle
		/// timeout is enabled.
		/// </summary>
		private InstanceRecord NewInstanceRecord() {
			EnsureTemplate();

			var r = new InstanceRecord(
				new InstanceBase(Cache, Factory, StartInfo, Template, false) {
					Timeout = Timeout
				},
				Stopwatch.GetTimestamp()
			);
			if (_idleTimer == null && _idleTimeoutMs >= 0) _idleTimer = new Timer(RetireIdleInstances, null, _idleTimeoutMs, _idleTimeoutMs);
			return r;
		}

		/// <summary>
		/// Timer callback that disposes unheld records whose last access is older than the idle
		/// timeout. After 100 consecutive ticks with no live record the timer is disposed, so
		/// NewInstanceRecord can start a fresh one later.
		/// </summary>
		private void RetireIdleInstances(object state) {
			lock (SyncRoot) {
				int i;
				bool hasInstance = false;
				long now = Stopwatch.GetTimestamp();
				for (i = 0; i < _count; i++) {
					InstanceRecord r = _pool[i];
					if (r != null) {
						_idleRetireEmptyTries = 0;
						hasInstance = true;
						if (r.RefCount == 0 && _idleTimeout >= 0 && now - r.AccessTime > _idleTimeout) {
							RecycleInternal(i, r);
						}
					}
				}

				if (!hasInstance && _idleTimer != null) {
					if (++_idleRetireEmptyTries >= 100) { // be able to revive
						_idleRetireEmptyTries = 0;
						_idleTimer.Dispose();
						_idleTimer = null;
					}
				}
			}
		}

		private void Recycle(int i, InstanceRecord r) {
			RecycleInternal(i, r);
		}

		/// <summary>
		/// Clears the slot and points the next scan at it, so the freed slot is found first, then
		/// disposes the instance.
		/// </summary>
		private void RecycleInternal(int i, InstanceRecord r) {
			_pool[i] = null;
			_pointer = i;

			r.Dispose();
		}

		#region CallConstraints

		public override IMethodValidity ValidateMethod(IMethodValidity oldValidity, object target, System.Reflection.MethodBase method, bool doParameters) 
			=> InstanceBase.ValidateMethod(oldValidity, this, Target, target, method, doParameters);

		#endregion

		#region Call

		public override object Call(IMethodValidity validity, object target, System.Reflection.MethodBase method, object[] args, out int outArgCount) {
			CollectiveException ce = null;

			var callValidity = InstanceBase.ValidateCall(validity, this, Target, method, args);

			// Disposing the acquisition releases the record even when the call throws.
			using (var inst = new InstanceAcquisition(this)) {
				InstanceRecord r = null;
				object[] callerArgs = args;
				bool retrying = false;
				try {
					// Makes up to RetryCount+1 attempts; each retry first calls OnRetry on the
					// validity and then reacquires.
					for (int j = 0; j <= _retryCount; j++) {
						if (j != 0) {	// retrying
							retrying = true;
							callValidity.OnRetry(method, callerArgs);
							retrying = false;
						}

						r = inst.Acquire();

						// making backup
						if (j < _retryCount && callerArgs != null && callerArgs.Length > 0) {
							if (args == callerArgs) args = new object[callerArgs.Length];
							Array.Copy(callerArgs, args, callerArgs.Length);
						}

						try {
							r.Instance.Timeout = Timeout;
							if (!_sequential) {
								return r.Instance.Call(callValidity, Target, target, method, args, callerArgs, out outArgCount);
							} else {
								lock (r) { // this lock ensures the call to be sequential
									return r.Instance.Call(callValidity, Target, target, method, args, callerArgs, out outArgCount);
								}
							}
						} catch (Exception ex) {
							// A terminated remote process forces level 2 and defaults to retrying,
							// while other exceptions default to cancel. A CallRetry handler may
							// flip Cancel and can raise, but never lower, the level.
							int recycle = ex is RemoteProcessTerminatedException ? 2 : 0;

							bool cancel = (recycle == 0);
							var ev = CallRetry;
							if (ev != null) {
								var ea  = new CallRetryEventArgs(cancel, ex, j + 1);
								ea.Recycle = recycle;

								ev(this, ea);

								cancel = ea.Cancel;
								if (ea.Recycle > recycle) recycle = ea.Recycle;
							}

							// A failure that will be retried marks the record at least level 1, so
							// it is recycled when released.
							if (recycle > 0) {
								inst.SetRecycleOnIdle(recycle);
							} else {
								if (!cancel) inst.SetRecycleOnIdle(1);
							}

							if (cancel && ex is System.Reflection.TargetInvocationException) throw; // to keep the stack trace

							// The CollectiveException exists only once a retry will really happen;
							// before that, the original exception is rethrown. After that, every
							// failure is collected, and the loop stops on cancel or exhaustion
							// before ce is thrown.
							if (!cancel && ce == null && j < _retryCount) {
								ce = new CollectiveException();
							}
							if (ce == null) {
								throw; // to keep the stack trace
							} else {
								ce.Add(ex);
								if (cancel) break;
							}
						}
					}
				} catch (OperationAbortException) {
					// An abort raised inside OnRetry ends retrying, and the collected failures are
					// thrown. An abort raised anywhere else propagates.
					if (!retrying) throw; // keeping stack trace
				}
			}

			throw ce;
		}
		#endregion
	}
}
