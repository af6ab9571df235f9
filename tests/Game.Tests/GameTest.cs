using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using welvabex;
using EvriDor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /* Each test starts from a fresh scene, PlayerPrefs and server state, and reads the engine's log. */
    public abstract class GameTest : IDisposable
    {
        protected readonly StringWriter log = new StringWriter();
        private readonly TextWriter console = Console.Out;

        protected GameTest()
        {
            Engine.Reset();
            SdkLoader.dayOffset = 0;
            SdkLoader.reset();
            Application.platform = RuntimePlatform.Android;
            Console.SetOut(log);
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }

        // The game as the host starts it, with time for the server's first answers
        protected void StartGame()
        {
            YTDD_GameStart.Run();
            Wait(0.5f);
        }

        protected void Wait(float seconds)
        {
            Engine.Advance(seconds);
        }

        // A path from a root object's name, e.g. MainUI/signInBtn; inactive objects too
        protected GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                Transform found = root.name != parts[0] ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            throw new ArgumentException("no object at " + path);
        }

        // A click as the event system gives it, then a quarter second
        protected void Click(string path)
        {
            GameObject target = Find(path);
            if (target.GetComponent<Toggle>() != null)
            {
                target.GetComponent<Toggle>().OnPointerClick(new PointerEventData());
            }
            else
            {
                target.GetComponent<Button>().OnPointerClick(new PointerEventData());
            }
            Wait(0.25f);
        }

        protected bool Shown(string path)
        {
            return Find(path).activeInHierarchy;
        }

        protected string TextOf(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        protected int Diamonds
        {
            get { return GameRank.getSelfGoods(EvriDor.Tools.Tools.mode_id, 1001, 0); }
        }

        protected string Log
        {
            get { return log.ToString(); }
        }
    }
}
