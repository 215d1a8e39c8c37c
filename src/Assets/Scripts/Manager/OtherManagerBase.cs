/*
 * Base for managers that clear their state on the first scene reset, then unsubscribe so later
 * resets no longer reach them.
 */
using System;

namespace Brivenex.AC.Manager.Other
{
    public abstract class OtherManagerBase
    {
        public OtherManagerBase()
        {
            SceneManager.Instance.OnSceneReseted += SceneManagerReset;
        }

        private void SceneManagerReset(object sender, System.EventArgs e)
        {
            Clear();
            SceneManager.Instance.OnSceneReseted -= SceneManagerReset;
        }

        protected abstract void Clear();
    }
}
