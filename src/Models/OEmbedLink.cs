/*
 * Marks a link reply, which adds no fields beyond the shared ones.
 */
using OEmbedAuto.Models;

namespace OEmbedAuto.Models
{
    public class OEmbedLink : OEmbedGeneric
    {

    }
}
