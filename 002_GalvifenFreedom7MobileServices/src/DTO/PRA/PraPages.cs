/*
 * Wraps the list of pages in a single object.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class PraPages
    {
        public List<PraPage> Pages { get; set; }
    }
}
