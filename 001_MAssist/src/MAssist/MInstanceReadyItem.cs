/*
 * Pairs any object with an optional alias; one such item can be held in
 * MAssistEditorHelper.instanceWindowReady.
 */
namespace MAssist
{
    public class MInstanceReadyItem
    {
        public object instance;
        public string alias;

        /// <summary>
        /// This constructor leaves alias null.
        /// </summary>
        public MInstanceReadyItem(object instance)
        {
            this.instance = instance;
        }

        public MInstanceReadyItem(object instance, string alias)
        {
            this.instance = instance;
            this.alias = alias;
        }
    }
}
