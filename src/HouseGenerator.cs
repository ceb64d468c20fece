/*
 * Chooses and decorates houses for the generator: GetHouse rolls new chimney and candy values and
 * picks a prefab able to show that outcome, then Generate applies chimney and candy using the same
 * rolls. Run counters keep chimneys and empty roofs from repeating too long, and nothing is placed
 * until chimneyDelay seconds after Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseGenerator : Generator<HouseView>
{
  [SerializeField]
  private int chimneyValue;
  [SerializeField]
  private int emptyValue;
  [SerializeField]
  private int candyValue;
  [SerializeField, Range(0, 1)]
  private float chimneyChance;
  [SerializeField, Range(0, 1)]
  private float candyChance;
  [SerializeField]
  private float chimneyDelay;

  private bool chimneyTime;

  private float chimneyRoll;
  private float candyRoll;
  
  private int chimneyCount;
  private int emptyCount;
  private int candyCount;

  public void Awake()
  {
    IEnumerator timeRoutine = TimeRoutine();
    StartCoroutine(timeRoutine);
  }

  public override HouseView Generate()
  {
    HouseView prefab = GetHouse();
    HouseView house = Instantiate(prefab);
    
    // Candy goes first because CheckCandy calls CheckChimney, which must see the counters before
    // CreateChimney updates them for this house.
    CreateCandy(house);
    CreateChimney(house);
    
    return house;
  }

  private void CreateChimney(HouseView house)
  {
    bool hasChimney = CheckChimney();
    bool isChimneyTime = CheckTime();
    if (hasChimney && isChimneyTime)
    {
      house.Chimney();
      chimneyCount++;
      emptyCount = 0;
    }
    else
    {
      emptyCount++;
      chimneyCount = 0;
    }
  }

  private void CreateCandy(HouseView house)
  {
    bool hasCandy = CheckCandy();
    bool isChimneyTime = CheckTime();
    if (hasCandy && isChimneyTime)
    {
      house.Candy();
      candyCount = 0;
    }
    else
    {
      candyCount++;
    }
  }

  private bool CheckChimney()
  {
    // A chimney needs a passing roll and fewer than chimneyValue chimneys in a row, or is forced
    // once emptyValue empty houses have passed; e.g. with emptyValue 3, the house after three
    // empties gets one.
    bool chimneyChanceBool = (chimneyRoll <= chimneyChance);
    bool chimneyValueBool = (chimneyCount < chimneyValue);
    bool emptyValueBool = (emptyCount < emptyValue);
    return ((chimneyChanceBool && chimneyValueBool) || (!emptyValueBool));
  }

  private bool CheckCandy()
  {
    bool hasChimney = CheckChimney();
    bool hasChance = (candyRoll <= candyChance);
    // candyCount counts houses since the last candy, so a candy needs at least candyValue houses
    // since the previous one.
    bool hasValue = (candyCount >= candyValue);
    return hasChimney && hasChance && hasValue;
  }

  private bool CheckTime()
  {
    return chimneyTime;
  }

  private IEnumerator TimeRoutine()
  {
    chimneyTime = false;
    yield return new WaitForSeconds(chimneyDelay);
    chimneyTime = true;
  }

  public HouseView GetHouse()
  {
    candyRoll = Random.value;
    chimneyRoll = Random.value;
    
    List<HouseView> prefabs = this.prefabs;
    
    bool hasCandy = CheckCandy();
    bool hasChimney = CheckChimney();
    if (hasCandy)
    {
      prefabs = prefabs.FindAll((house) => (house.CanCandy));
    }
    else
    {
      prefabs = prefabs.FindAll((house) => (!house.CanCandy));
    }
    
    if (hasChimney)
    {
      prefabs = prefabs.FindAll((house) => (house.CanChimney));
    }
    
    // Precondition: at least one prefab matches each filter combination, since an empty list makes
    // Random.Range return 0 and the indexing throw.
    int index = Random.Range(0, prefabs.Count);
    return prefabs[index];
  }
}
