/*
 * Each tick reports Success once the monster already has FoundPlayer, or when a ray cast 1.7 units
 * above it reaches the player before any terrain within so.viewDst. The ray goes along the facing
 * direction, and also the opposite way when onlyByFaceDir is false. A new sighting calls
 * OnFindPlayer; otherwise the result is Running, so the search keeps being retried.
 */
using UnityEngine;

public class ChasingStrategy : IStrategy
{

    Player player;
    UtilMonster monster;
    MonsterSO so;
    bool onlyByFaceDir;

    public ChasingStrategy(Player player, UtilMonster monster, MonsterSO so, bool onlyByFaceDir = true)
    {
        this.player = player;
        this.monster = monster;
        this.so = so;
        this.onlyByFaceDir = onlyByFaceDir;
    }

    public Node.Status Process()
    {
        if(monster.flags.Has(MonsterBase.Flags.FoundPlayer))
        {
            return Node.Status.Success;
        }

        if (CheckDir(monster.faceDir) || (!onlyByFaceDir && CheckDir(-monster.faceDir)))
        {
            monster.OnFindPlayer();
            return Node.Status.Success;
        }

        return Node.Status.Running;

        bool CheckDir(int dir)
        {
            Vector2 pos = (Vector2)monster.transform.position + Vector2.up * 1.7f;

            RaycastHit2D hittedPlayer = Physics2D.Raycast(pos, Vector2.right * dir, so.viewDst, Player.PlayerLayer);

            RaycastHit2D hittedObstacle = Physics2D.Raycast(pos, Vector2.right * dir, so.viewDst, Player.TerrainLayer);

            if (hittedPlayer)
            {
                // The player counts as seen if terrain is missed or lies farther away: a player
                // hit at 4 with a wall at 6 passes, a wall at 3 blocks.
                if (!hittedObstacle || hittedPlayer.distance < hittedObstacle.distance)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
