/*
 * A singleton with no members, holding no state or behaviour.
 */
using UnityEngine;

public class FactoryManager : DH_Singleton<FactoryManager>
{

}
