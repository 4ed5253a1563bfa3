/// <summary>
/// Zombie data ids; PoisonGas and PoisionGas are the same value, 3101.
/// </summary>
public enum ZombieDataId
{
    PoisonGas = 3101,
    PoisionGas = 3101,
    PoisionGas_Scene = 3102
}
