// Stand-in for the game engine's UI (Unity UI): images, texts that lay out one quad a character and
// run their object's mesh effects, input fields, and the pointer event interfaces.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { }
    public interface IPointerUpHandler : IEventSystemHandler { }
    public interface IPointerExitHandler : IEventSystemHandler { }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }

        protected virtual void OnEnable()
        {
            Text text = GetComponent<Text>();
            if (text != null) text.Rebuild();
        }
    }
}

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> _verts = new List<UIVertex>();
        private readonly List<int> _indices = new List<int>();

        public int currentVertCount { get { return _verts.Count; } }
        public int currentIndexCount { get { return _indices.Count; } }

        internal void AddQuad(Vector3 min, Vector3 max)
        {
            int start = _verts.Count;
            _verts.Add(new UIVertex { position = new Vector3(min.x, min.y, 0f) });
            _verts.Add(new UIVertex { position = new Vector3(min.x, max.y, 0f) });
            _verts.Add(new UIVertex { position = new Vector3(max.x, max.y, 0f) });
            _verts.Add(new UIVertex { position = new Vector3(max.x, min.y, 0f) });
            _indices.AddRange(new[] { start, start + 1, start + 2, start + 2, start + 3, start });
        }

        internal UIVertex this[int i] { get { return _verts[i]; } }

        /// <summary>Six vertices a quad, two triangles, in index order.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in _indices) stream.Add(_verts[i]);
        }

        public void SetUIVertex(UIVertex vertex, int i) { _verts[i] = vertex; }
    }

    public abstract class BaseMeshEffect : EventSystems.UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Image : EventSystems.UIBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Text : EventSystems.UIBehaviour
    {
        public const float CharWidth = 20f;

        [SerializeField] private string m_Text = "";
        public Color color = Color.white;
        private VertexHelper _mesh = new VertexHelper();

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                Rebuild();
            }
        }

        /// <summary>One quad a character, then the object's mesh effects.</summary>
        internal void Rebuild()
        {
            // The mesh is rebuilt at once on every change, as fixed 20 by 30 quads set side by
            // side with no font, size or wrapping, unlike Unity, which lays text out from its font
            // and defers the mesh until the canvas updates.
            _mesh = new VertexHelper();
            for (int i = 0; i < m_Text.Length; i++)
            {
                _mesh.AddQuad(new Vector3(i * CharWidth, 0f), new Vector3((i + 1) * CharWidth, 30f));
            }
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>()) effect.ModifyMesh(_mesh);
        }

        /// <summary>Where each character's quad starts (its first vertex).</summary>
        public Vector3[] characterPositions
        {
            get
            {
                var list = new Vector3[_mesh.currentVertCount / 4];
                for (int i = 0; i < list.Length; i++) list[i] = _mesh[i * 4].position;
                return list;
            }
        }
    }

    public class InputField : EventSystems.UIBehaviour
    {
        [SerializeField] private string m_Text = "";
        public Text textComponent;

        /// <summary>Typing shows the text in the field's text component too.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                if (textComponent != null) textComponent.text = m_Text;
            }
        }
    }
}
