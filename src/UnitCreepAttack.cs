public class UnitCreepAttack : UnitCreep {
}
