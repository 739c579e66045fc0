/*
 * Tracks the game's state and links each state to the global time scale. Menu and Play run at
 * normal speed, while Pause and Over freeze scaled time.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 单例模式的游戏管理器，包含游戏状态切换
    /// </summary>
    public class GameManager : SingletonMonoBehaviour<GameManager>
    {
        //枚举游戏状态
        public enum GameState
        {
            Menu,
            Play,
            Pause,
            Over,
        }

        public GameState gameState;//设置游戏状态变量

        public void OnGameStateMenu()
        {
            gameState = GameState.Menu;
            Time.timeScale = 1;//停止/速度
        }

        public void OnGameStatePlay()
        {
            gameState = GameState.Play;
            Time.timeScale = 1;//停止/速度
        }

        public void OnGameStatePause()
        {
            gameState = GameState.Pause;
            // A timeScale of 0 stops Time.deltaTime-based movement and physics. Update still runs
            // and unscaled time continues, so UI can still respond.
            Time.timeScale = 0;//停止/速度
        }

        public void OnGameStateOver()
        {
            gameState = GameState.Over;
            Time.timeScale = 0;//停止/速度
        }

    }
}
