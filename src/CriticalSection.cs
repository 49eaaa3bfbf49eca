/*
 * Wraps Monitor locking on the instance itself; every Enter or successful TryEnter needs a
 * matching Leave.
 */
using System.Threading;

public class CriticalSection {
	public CriticalSection() {
	}
	public void Enter() {
		Monitor.Enter (this);
	}
	public bool TryEnter() {
		return Monitor.TryEnter (this);
	}
	public void Leave() {
		Monitor.Exit (this);
	}
}
