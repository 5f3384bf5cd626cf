/*
 * Init builds the burger pool under this transform and must run before the first
 * SetupNewBurgerToTable. Each setup call takes a burger from the pool, gives it the pool and table
 * references, and places it upright on the table's burger point.
 */
using UnityEngine;
using Zenject;

public class BurgerSpawner : MonoBehaviour
{
    [Inject] private readonly DiContainer _diContainer;
    [SerializeField] private BurgerController _burgerControllerPrefab;
    [SerializeField] private BurgerTable _burgerTable;
    private GenericPool<BurgerController> _burgersPool;

    public void Init()
    {
        _burgersPool = new GenericPool<BurgerController>(_diContainer,
            _burgerControllerPrefab.gameObject, 2, transform);
    }

    public BurgerController SetupNewBurgerToTable()
    {
        var newBurger = _burgersPool.GetObjectFromPool();
        newBurger.MyPool = _burgersPool;
        newBurger.BurgerTable = _burgerTable;
        newBurger.transform.rotation = Quaternion.identity;
        newBurger.transform.SetParent(_burgerTable.BurgerPoint);
        // The world position is set after parenting, so the burger lands exactly on the point.
        newBurger.transform.position = _burgerTable.BurgerPoint.position;

        return newBurger;
    }
}
