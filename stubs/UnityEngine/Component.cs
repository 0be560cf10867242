// Stand-in for Unity's engine core (UnityEngine): Component and Behaviour (enabled). Plain: draws nothing.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject
        {
            get { return gameObjectField; }
        }

        public Transform transform
        {
            get { return gameObjectField.transform; }
        }

        public override string name
        {
            get { return gameObjectField != null ? gameObjectField.name : base.name; }
            set
            {
                if (gameObjectField != null)
                {
                    gameObjectField.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return gameObjectField.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectField.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                {
                    return;
                }
                enabledField = value;
                var mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset)
                {
                    mb.SendMessageNow(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledField && !destroyed && gameObjectField != null && gameObjectField.activeInHierarchy; }
        }
    }
}
