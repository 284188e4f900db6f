namespace MAssist
{
    /// <summary>Questions about an MInstanceItem and its kind.</summary>
    public static class MInstanceItemExtend
    {
        /// <summary>A handle reads its value through a member of its parent, anew on each update.</summary>
        public static bool isHandle(this MInstanceItem.InstanceItemType type)
        {
            // INSTANCE and the kinds with an index or a key hold their value directly.
            return type == MInstanceItem.InstanceItemType.HANDLE_FIELD
                || type == MInstanceItem.InstanceItemType.HANDLE_PROPERTY_EDITABLE
                || type == MInstanceItem.InstanceItemType.HANDLE_PROPERTY_READ_ONLY;
        }

        /// <summary>
        /// Whether the item's members can be set: not through a read-only property, and for a
        /// struct (a copy written back to its parent) only where the parent can be set too.
        /// </summary>
        public static bool isEditable(this MInstanceItem item)
        {
            if (item.instanceItemType == MInstanceItem.InstanceItemType.HANDLE_PROPERTY_READ_ONLY)
            {
                return false;
            }
            // Climbs while the item is a struct with a parent: a struct inside a struct reached
            // through a read-only property is not editable.
            if (item.currentInstanceType != null && item.currentInstanceType.IsValueType && item.parentMemberContainer != null)
            {
                return isEditable(item.parentMemberContainer.item);
            }
            return true;
        }
    }
}
