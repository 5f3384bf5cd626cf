/*
 * Base for factories that build a T from a key of type U; both GetObject defaults return null
 * until a subclass overrides them.
 */
using UnityEngine;

public abstract class AbstractFactory<T,U> where T : class {

	protected AbstractFactory() {
	}

	protected virtual void Filling() {
	}

	public virtual T GetObject(){
		return null;
	}

	/// <summary>
	/// Casts the keyed result with as, so a wrong A yields null rather than throwing.
	/// </summary>
	public A GetObject<A>(U value) where A : class {
		return GetObject(value) as A;
	}
	
	public virtual T GetObject(U value){
		return null;
	}

}
