// Stand-in for another company's promotion library (namespace Ixrera): the promo list panel.
// Plain: shows nothing; Close removes the panel.
using UnityEngine;

namespace Ixrera
{
    public class PromoListPanel : MonoBehaviour
    {
        public void Close()
        {
            Destroy(gameObject);
        }
    }
}
