public class EnemyController : StickMan
{
    public PostionEnemy[] postionEnemys;
    public int idPostion;
    public float damage;

    public void OnStart(float damage, float hp)
    {
    }
}
