/*
 * Holds the UI root objects set by YTDD_GameStart.Run and loads assets from Resources under fixed
 * folder prefixes: UI/ for textures and sprites, Materials/ and Materials/BallEffect/ for
 * materials, and Particles/ for particle systems. The Create methods only load the asset and do
 * not instantiate it, and Resources.Load returns null when nothing exists at the path.
 */
using UnityEngine;

namespace EvriDor.Managers
{
    /* 资源管理：界面根节点和从Resources加载的资源 */
    public class YTDD_ResourcesManager : WSingleton<YTDD_ResourcesManager>
    {
        public GameObject levelUIGO;           // 关卡界面
        public GameObject mainUIGO;            // 主界面
        public GameObject rankUIGO;            // 排行界面
        public GameObject skinUIGO;            // 皮肤界面
        public GameObject skinTipsGO;          // 皮肤提示界面

        public Texture CreateTextureObj(string name)
        {
            return Resources.Load<Texture>("UI/" + name);
        }

        public Sprite CreateSpriteObj(string name)
        {
            return Resources.Load<Sprite>("UI/" + name);
        }

        public Material GetMaterial(string path)
        {
            return Resources.Load<Material>("Materials/" + path);
        }

        public Material GetBallEffMat(string skin)
        {
            return Resources.Load<Material>("Materials/BallEffect/" + skin);
        }

        public ParticleSystem CreateParticleSystem(string name)
        {
            return Resources.Load<ParticleSystem>("Particles/" + name);
        }
    }
}
