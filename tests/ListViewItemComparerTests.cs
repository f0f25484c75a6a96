/*
 * Checks ListViewItemComparer through the IComparer interface in both directions, on two shared
 * items whose texts sort "Apple" before "Pear".
 */
using System.Collections;
using System.Windows.Forms;
using Xunit;

namespace xl_cabig_mobile.Tests
{
    public class ListViewItemComparerTests
    {
        private static readonly ListViewItem apple = new ListViewItem("Apple");
        private static readonly ListViewItem pear = new ListViewItem("Pear");

        [Fact]
        public void NullsAreEqualAndSortFirstAscendingLastDescending()
        {
            IComparer ascending = new ListViewItemComparer(SortDirection.Ascending);
            IComparer descending = new ListViewItemComparer(SortDirection.Descending);

            // Two nulls compare equal in either direction; a null sorts before an item ascending
            // and after it descending, with exactly -1 and 1.
            Assert.Equal(0, ascending.Compare(null, null));
            Assert.Equal(0, descending.Compare(null, null));
            Assert.Equal(-1, ascending.Compare(null, apple));
            Assert.Equal(1, ascending.Compare(apple, null));
            Assert.Equal(1, descending.Compare(null, apple));
            Assert.Equal(-1, descending.Compare(apple, null));
        }

        [Fact]
        public void DescendingReversesTheOrderOfTheText()
        {
            // Only the sign is checked for text, since the exact magnitude of a string comparison
            // is not fixed.
            Assert.True(((IComparer) new ListViewItemComparer(SortDirection.Ascending)).Compare(apple, pear) < 0);
            Assert.True(((IComparer) new ListViewItemComparer(SortDirection.Descending)).Compare(apple, pear) > 0);
        }
    }
}
