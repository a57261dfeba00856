// Plain stand-in for the render pipeline's volume types: they keep their settings and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering {
    public class Volume : MonoBehaviour {
        public VolumeProfile profile = new VolumeProfile();
    }

    public class VolumeProfile {
        public readonly List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>
        /// A second component of a type already present is accepted here, where Unity's
        /// VolumeProfile.Add throws an InvalidOperationException.
        /// </summary>
        public T Add<T>() where T : VolumeComponent, new() {
            var component = new T();
            components.Add(component);
            return component;
        }

        public bool TryGet<T>(Type type, out T component) where T : VolumeComponent {
            component = (T)components.FirstOrDefault(type.IsInstanceOfType);
            return component != null;
        }
    }

    public class VolumeComponent {
        public bool active = true;
    }

    public class ColorParameter {
        public Color value;
        public bool overrideState;

        public ColorParameter(Color value, bool overrideState) {
            this.value = value;
            this.overrideState = overrideState;
        }

        public void Override(Color x) {
            overrideState = true;
            value = x;
        }
    }
}

namespace UnityEngine.Rendering.HighDefinition {
    public class ColorAdjustments : VolumeComponent {
        public ColorParameter colorFilter = new ColorParameter(new Color(1, 1, 1, 1), false);
    }
}
