/*
 * Declares only fields for an address book demo: row height and a cap of 50 rendered contacts are
 * Inspector-editable, while column width, contact data, pictures and the scroll view stay private.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
    public class AddressBookDemo : NPDisabledFeatureDemo
    {
        #region Fields

        [SerializeField]
        private     float                       m_eachRowHeight         = 150f;

        [SerializeField]
        private     int                         m_maxContactsToRender   = 50;

        private     float                       m_eachColumnWidth;
        private     AddressBookContact[]        m_contactsInfo;
        private     Texture[]                   m_contactPictures;
        private     GUIScrollView               m_contactsScrollView;

        #endregion
    }
}
