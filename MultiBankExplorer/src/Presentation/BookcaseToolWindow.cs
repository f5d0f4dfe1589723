/*
 * Lets the user move books between an active list and an available list held by the shared
 * MbeApp.bookcase, and reorder the active ones. Two ListBoxes, hidden by the constructor, keep the
 * book names, the selection and the order. The two browser controls draw them as HTML through
 * listBoxUpdate. Every handler first points bookcase.SelectedBook at the chosen entry, then calls
 * a bookcase method (ChangePriority, MoveToAvailableBooks, MoveToActiveBooks), then rebuilds the
 * lists from ActiveBooks and AvailableBooks and redraws. Clicks in the HTML pages turn back into
 * list indexes through the clicked element's parent id. Closing the window raises a static event.
 */
using TelviLix.Properties;
using MultiBankExplorer.Data;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MultiBankExplorer.Presentation
{
    internal partial class BookcaseToolWindow : GraphicsForms
    {
        /// <summary>
        /// The list index is used directly as an index into ActiveBooks, which only works because
        /// every rebuild adds names in ActiveBooks order. Any selection in the active list enables
        /// both priority buttons.
        /// </summary>
        private void bookcaseActiveBooksLstBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MbeApp.bookcase.SelectedBook = (Book)MbeApp.bookcase.ActiveBooks[this.bookcaseActiveBooksLstBox.SelectedIndex];
            this.bookcaseUpBtn.Enabled = true;
            this.bookcaseDownBtn.Enabled = true;
        }

        /// <summary>
        /// Same index mapping as the active list, against AvailableBooks. The priority buttons are
        /// left as they are, because they act only on active books.
        /// </summary>
        private void bookcaseAvailableBooksLstBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MbeApp.bookcase.SelectedBook = (Book)MbeApp.bookcase.AvailableBooks[this.bookcaseAvailableBooksLstBox.SelectedIndex];
        }

        /// <summary>
        /// Moves the selected active book one step down in priority. SelectedBook is re-read from
        /// the list first, so ChangePriority acts on what is highlighted now.
        /// </summary>
        private void bookcaseDownBtn_Click(object sender, EventArgs e)
        {
            MbeApp.bookcase.SelectedBook = (Book)MbeApp.bookcase.ActiveBooks[this.bookcaseActiveBooksLstBox.SelectedIndex];
            FileInfo info = new FileInfo(MbeApp.bookcase.SelectedBook.FileName);
            // The extension test is an exact, case-sensitive string compare. A .mbu book is never
            // moved; instead both priority buttons are disabled until another active book is
            // selected.
            if (info.Extension == ".mbu")
            {
                this.bookcaseUpBtn.Enabled = false;
                this.bookcaseDownBtn.Enabled = false;
            }
            else
            {
                MbeApp.bookcase.ChangePriority(false);
                this.bookcaseActiveBooksLstBox.Items.Clear();
                foreach (Book book in MbeApp.bookcase.ActiveBooks)
                {
                    this.bookcaseActiveBooksLstBox.Items.Add(book.Name);
                }
                // Reselecting by SelectedBook.Priority assumes ChangePriority has left the book's
                // Priority equal to its new position in ActiveBooks.
                this.bookcaseActiveBooksLstBox.SelectedItem = this.bookcaseActiveBooksLstBox.Items[MbeApp.bookcase.SelectedBook.Priority];
            }
            // The top page is redrawn in both branches, so it always matches the list and the
            // button state.
            this.bookBrowserTop.listBoxUpdate(this.bookcaseActiveBooksLstBox, MbeSettings.ActiveBooksListBoxHeight);
        }

        /// <summary>
        /// Moves the selected active book to the available list. It runs from the button and also
        /// from the pictureBoxDown click.
        /// </summary>
        private void bookcaseToAvailableBooksBtn_Click(object sender, EventArgs e)
        {
            if (MbeApp.bookcase.ActiveBooks.Count > 0)
            {
                MbeApp.bookcase.SelectedBook = (Book)MbeApp.bookcase.ActiveBooks[this.bookcaseActiveBooksLstBox.SelectedIndex];
                // Saved before the move because the loops below renumber every Priority to the
                // book's new position.
                byte priority = MbeApp.bookcase.SelectedBook.Priority;
                MbeApp.bookcase.MoveToAvailableBooks();
                this.bookcaseActiveBooksLstBox.Items.Clear();
                int index = 0;
                // Both lists are rebuilt from the bookcase and each book's Priority is set to its
                // index, 0, 1, 2 and so on, keeping Priority and list position in step.
                foreach (Book book in MbeApp.bookcase.ActiveBooks)
                {
                    book.Priority = (byte)index;
                    index++;
                    this.bookcaseActiveBooksLstBox.Items.Add(book.Name);
                }
                this.bookcaseAvailableBooksLstBox.Items.Clear();
                index = 0;
                foreach (Book book in MbeApp.bookcase.AvailableBooks)
                {
                    book.Priority = (byte)index;
                    index++;
                    this.bookcaseAvailableBooksLstBox.Items.Add(book.Name);
                }
                // Priority is a byte, but priority - 1 is computed as an int, so 0 gives -1 rather
                // than wrapping. With active A, B, C, removing B (priority 1) selects index 0, A.
                // Removing A (priority 0) selects the new index 0, B. Removing the only book
                // leaves 0 < 0 false, so every active-side button is disabled.
                if ((priority - 1) >= 0)
                {
                    this.bookcaseActiveBooksLstBox.SelectedItem = this.bookcaseActiveBooksLstBox.Items[priority - 1];
                }
                else if (priority < this.bookcaseActiveBooksLstBox.Items.Count)
                {
                    this.bookcaseActiveBooksLstBox.SelectedItem = this.bookcaseActiveBooksLstBox.Items[priority];
                }
                else
                {
                    this.bookcaseToAvailableBooksBtn.Enabled = false;
                    this.bookcaseUpBtn.Enabled = false;
                    this.bookcaseDownBtn.Enabled = false;
                }
                if (this.bookcaseAvailableBooksLstBox.Items.Count > 0)
                {
                    // The last entry of the available list is selected.
                    this.bookcaseAvailableBooksLstBox.SelectedItem = this.bookcaseAvailableBooksLstBox.Items[this.bookcaseAvailableBooksLstBox.Items.Count - 1];
                }
                // The available list now holds at least the moved book, so moving back is enabled.
                this.bookcaseToActiveBooksBtn.Enabled = true;
                this.bookBrowserTop.listBoxUpdate(this.bookcaseActiveBooksLstBox, MbeSettings.ActiveBooksListBoxHeight);
                this.bookBrowserBottom.listBoxUpdate(this.bookcaseAvailableBooksLstBox, MbeSettings.AvailableBooksListBoxHeight);
            }
        }

        /// <summary>
        /// Mirror of the move to available, from the available list to the active one. It also runs
        /// from the pictureBoxUp click.
        /// </summary>
        private void bookcaseToActiveBooksBtn_Click(object sender, EventArgs e)
        {
            if (MbeApp.bookcase.AvailableBooks.Count > 0)
            {
                MbeApp.bookcase.SelectedBook = (Book)MbeApp.bookcase.AvailableBooks[this.bookcaseAvailableBooksLstBox.SelectedIndex];
                byte priority = MbeApp.bookcase.SelectedBook.Priority;
                MbeApp.bookcase.MoveToActiveBooks();
                this.bookcaseAvailableBooksLstBox.Items.Clear();
                int index = 0;
                foreach (Book book in MbeApp.bookcase.AvailableBooks)
                {
                    book.Priority = (byte)index;
                    index++;
                    this.bookcaseAvailableBooksLstBox.Items.Add(book.Name);
                }
                this.bookcaseActiveBooksLstBox.Items.Clear();
                index = 0;
                foreach (Book book in MbeApp.bookcase.ActiveBooks)
                {
                    book.Priority = (byte)index;
                    index++;
                    this.bookcaseActiveBooksLstBox.Items.Add(book.Name);
                }
                // The moved book is found again by its name, so if two books share a name the
                // first match is selected.
                this.bookcaseActiveBooksLstBox.SelectedItem = this.bookcaseActiveBooksLstBox.Items[this.bookcaseActiveBooksLstBox.Items.IndexOf(MbeApp.bookcase.SelectedBook.Name)];
                // Same neighbour rule as the move to available, applied to the available list.
                // Only the move-to-active button is disabled when that list empties.
                if ((priority - 1) >= 0)
                {
                    this.bookcaseAvailableBooksLstBox.SelectedItem = this.bookcaseAvailableBooksLstBox.Items[priority - 1];
                }
                else if (priority < this.bookcaseAvailableBooksLstBox.Items.Count)
                {
                    this.bookcaseAvailableBooksLstBox.SelectedItem = this.bookcaseAvailableBooksLstBox.Items[priority];
                }
                else
                {
                    this.bookcaseToActiveBooksBtn.Enabled = false;
                }
                // The active list now holds at least the moved book, so removal and reordering are
                // enabled again.
                this.bookcaseToAvailableBooksBtn.Enabled = true;
                this.bookcaseUpBtn.Enabled = true;
                this.bookcaseDownBtn.Enabled = true;
                this.bookBrowserTop.listBoxUpdate(this.bookcaseActiveBooksLstBox, MbeSettings.ActiveBooksListBoxHeight);
                this.bookBrowserBottom.listBoxUpdate(this.bookcaseAvailableBooksLstBox, MbeSettings.AvailableBooksListBoxHeight);
            }
        }

        /// <summary>
        /// Moves the selected active book one step up in priority, with the same .mbu rule and
        /// reselect-by-Priority step as the down handler.
        /// </summary>
        private void bookcaseUpBtn_Click(object sender, EventArgs e)
        {
            MbeApp.bookcase.SelectedBook = (Book)MbeApp.bookcase.ActiveBooks[this.bookcaseActiveBooksLstBox.SelectedIndex];
            FileInfo info = new FileInfo(MbeApp.bookcase.SelectedBook.FileName);
            if (info.Extension == ".mbu")
            {
                this.bookcaseUpBtn.Enabled = false;
                this.bookcaseDownBtn.Enabled = false;
            }
            else
            {
                MbeApp.bookcase.ChangePriority(true);
                this.bookcaseActiveBooksLstBox.Items.Clear();
                foreach (Book book in MbeApp.bookcase.ActiveBooks)
                {
                    this.bookcaseActiveBooksLstBox.Items.Add(book.Name);
                }
                this.bookcaseActiveBooksLstBox.SelectedItem = this.bookcaseActiveBooksLstBox.Items[MbeApp.bookcase.SelectedBook.Priority];
            }
            this.bookBrowserTop.listBoxUpdate(this.bookcaseActiveBooksLstBox, MbeSettings.ActiveBooksListBoxHeight);
        }

        /// <summary>
        /// Every way of closing (the close picture, Escape, or the system) passes through
        /// FormClosing, so subscribers are told exactly once per close.
        /// </summary>
        private void BookcaseToolWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.OnBookcaseClosing();
        }

        /// <summary>
        /// The designer sets KeyPreview, so the form sees key presses even when a child control has
        /// focus.
        /// </summary>
        private void BookcaseToolWindow_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape closes the window the same way the close picture does.
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.Close();
            }
        }

        private void BookcaseToolWindow_Load(object sender, EventArgs e)
        {
            // Aligns the window's right edge with the owner's. For an owner at X = 100 that is
            // 1000 wide and a window 260 wide, x = 100 + 740 = 840, and the right edge falls at
            // 1100.
            int x = this.Owner.Location.X + (this.Owner.Size.Width - this.Width);
            int y = this.Owner.Location.Y;
            this.Location = new Point(x, y);
            // The height follows the owner only when the owner is taller than 570. Otherwise a
            // fixed height of 485 is used.
            if (this.Owner.Height > 570)
            {
                this.Size = new Size(this.Width, this.Owner.Height);
            }
            else
            {
                this.Size = new Size(this.Width, 485);
            }
            // SelectedBook is set on each pass, so after the loop it refers to the last active
            // book, which is also the selected list item.
            foreach (Book book in MbeApp.bookcase.ActiveBooks)
            {
                this.bookcaseActiveBooksLstBox.Items.Add(book.Name);
                MbeApp.bookcase.SelectedBook = book;
                this.bookcaseActiveBooksLstBox.SelectedItem = this.bookcaseActiveBooksLstBox.Items[this.bookcaseActiveBooksLstBox.Items.Count - 1];
            }
            foreach (Book book in MbeApp.bookcase.AvailableBooks)
            {
                this.bookcaseAvailableBooksLstBox.Items.Add(book.Name);
                this.bookcaseAvailableBooksLstBox.SelectedItem = this.bookcaseAvailableBooksLstBox.Items[this.bookcaseAvailableBooksLstBox.Items.Count - 1];
            }
            // Both browsers are initialized with the viewer data directory before the first
            // listBoxUpdate draws the lists.
            this.bookBrowserTop.Initialize(MbeSettings.ViewerDataDir);
            this.bookBrowserBottom.Initialize(MbeSettings.ViewerDataDir);
            this.bookBrowserTop.listBoxUpdate(this.bookcaseActiveBooksLstBox, MbeSettings.ActiveBooksListBoxHeight);
            this.bookBrowserBottom.listBoxUpdate(this.bookcaseAvailableBooksLstBox, MbeSettings.AvailableBooksListBoxHeight);
        }

        /// <summary>
        /// A right double-click docks the window again: 5 pixels left of the right-aligned spot and
        /// 80 below the owner's top. Its height is the owner's height minus 85, for owners taller
        /// than 570. An owner 700 tall gives 615, and the smallest case, 571, gives 486, just above
        /// the fixed 485.
        /// </summary>
        private void BookcaseToolWindow_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                int x = this.Owner.Location.X + ((this.Owner.Size.Width - this.Width) - 5);
                int y = this.Owner.Location.Y + 80;
                this.Location = new Point(x, y);
                if (this.Owner.Height > 570)
                {
                    this.Size = new Size(this.Width, this.Owner.Height - 85);
                }
                else
                {
                    this.Size = new Size(this.Width, 485);
                }
            }
        }

        /// <summary>
        /// Maps a click in the available-books page back to the hidden list. The element comes from
        /// the control's ElementHTML, and the list index is read from its parent's Id.
        /// </summary>
        private void htmlDocBottom_Click(object sender, HtmlElementEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            int index = 0;
            // Clicks on an element with no Id, or with empty text, only reset the cursor.
            if ((this.bookBrowserBottom.ElementHTML.Id != null) && !string.IsNullOrEmpty(this.bookBrowserBottom.ElementHTML.InnerText))
            {
                try
                {
                    // A parent Id that is not an integer makes int.Parse throw. The click is then
                    // ignored and the cursor is reset.
                    index = int.Parse(this.bookBrowserBottom.ElementHTML.Parent.Id);
                }
                catch (Exception)
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
                // Setting SelectedIndex runs the list's SelectedIndexChanged handler, which
                // updates SelectedBook, and the page is then redrawn to show the new selection.
                this.bookcaseAvailableBooksLstBox.SelectedIndex = index;
                this.bookBrowserBottom.listBoxUpdate(this.bookcaseAvailableBooksLstBox, MbeSettings.AvailableBooksListBoxHeight);
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same id-to-index mapping as the bottom page, for the active list. Selecting through the
        /// list also enables the priority buttons via that list's handler.
        /// </summary>
        private void htmlDocTop_Click(object sender, HtmlElementEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            int index = 0;
            if ((this.bookBrowserTop.ElementHTML.Id != null) && !string.IsNullOrEmpty(this.bookBrowserTop.ElementHTML.InnerText))
            {
                try
                {
                    index = int.Parse(this.bookBrowserTop.ElementHTML.Parent.Id);
                }
                catch (Exception)
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
                this.bookcaseActiveBooksLstBox.SelectedIndex = index;
                // Puts the up-priority picture back to its normal image after a selection made in
                // the page.
                this.pictureBoxUpPriority.Image = Resources.btn_listovani_za;
                this.bookBrowserTop.listBoxUpdate(this.bookcaseActiveBooksLstBox, MbeSettings.ActiveBooksListBoxHeight);
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Raises the static closing event with this window as sender and null event data. Nothing
        /// is raised when there are no subscribers.
        /// </summary>
        protected virtual void OnBookcaseClosing()
        {
            if (BookcaseToolWindow.ToolWindowFormClosingEvent != null)
            {
                BookcaseToolWindow.ToolWindowFormClosingEvent(this, null);
            }
        }

        private void pictureBoxClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The four hover pictures share one image scheme: the plain image at rest, _over while
        /// hovered and after release, and _down while pressed.
        /// </summary>
        private void pictureBoxDown_MouseDown(object sender, MouseEventArgs e)
        {
            this.pictureBoxDown.Image = Resources.btn_listovani_az_down;
        }

        private void pictureBoxDown_MouseEnter(object sender, EventArgs e)
        {
            this.pictureBoxDown.Image = Resources.btn_listovani_az_over;
        }

        private void pictureBoxDown_MouseLeave(object sender, EventArgs e)
        {
            this.pictureBoxDown.Image = Resources.btn_listovani_az;
        }

        private void pictureBoxDown_MouseUp(object sender, MouseEventArgs e)
        {
            this.pictureBoxDown.Image = Resources.btn_listovani_az_over;
        }

        /// <summary>
        /// The down-priority picture uses the same scheme. Its click runs the down-priority
        /// handler.
        /// </summary>
        private void pictureBoxDownPriority_MouseDown(object sender, MouseEventArgs e)
        {
            this.pictureBoxDownPriority.Image = Resources.btn_listovani_az_down;
        }

        private void pictureBoxDownPriority_MouseEnter(object sender, EventArgs e)
        {
            this.pictureBoxDownPriority.Image = Resources.btn_listovani_az_over;
        }

        private void pictureBoxDownPriority_MouseLeave(object sender, EventArgs e)
        {
            this.pictureBoxDownPriority.Image = Resources.btn_listovani_az;
        }

        private void pictureBoxDownPriority_MouseUp(object sender, MouseEventArgs e)
        {
            this.pictureBoxDownPriority.Image = Resources.btn_listovani_az_over;
        }

        private void pictureBoxUp_MouseDown(object sender, MouseEventArgs e)
        {
            this.pictureBoxUp.Image = Resources.btn_listovani_za_down;
        }

        private void pictureBoxUp_MouseEnter(object sender, EventArgs e)
        {
            this.pictureBoxUp.Image = Resources.btn_listovani_za_over;
        }

        private void pictureBoxUp_MouseLeave(object sender, EventArgs e)
        {
            this.pictureBoxUp.Image = Resources.btn_listovani_za;
        }

        private void pictureBoxUp_MouseUp(object sender, MouseEventArgs e)
        {
            this.pictureBoxUp.Image = Resources.btn_listovani_za_over;
        }

        /// <summary>
        /// The up-priority picture uses the same images as pictureBoxUp. Its click runs the
        /// up-priority handler.
        /// </summary>
        private void pictureBoxUpPriority_MouseDown(object sender, MouseEventArgs e)
        {
            this.pictureBoxUpPriority.Image = Resources.btn_listovani_za_down;
        }

        private void pictureBoxUpPriority_MouseEnter(object sender, EventArgs e)
        {
            this.pictureBoxUpPriority.Image = Resources.btn_listovani_za_over;
        }

        private void pictureBoxUpPriority_MouseLeave(object sender, EventArgs e)
        {
            this.pictureBoxUpPriority.Image = Resources.btn_listovani_za;
        }

        private void pictureBoxUpPriority_MouseUp(object sender, MouseEventArgs e)
        {
            this.pictureBoxUpPriority.Image = Resources.btn_listovani_za_over;
        }

        /// <summary>
        /// The event is static, so one subscription hears the closing of any instance of this
        /// window.
        /// </summary>
        internal static event EventHandler ToolWindowFormClosing
        {
            // Synchronized accessors on a static member lock on the type, so concurrent subscribe
            // and unsubscribe calls are serialized.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                BookcaseToolWindow.ToolWindowFormClosingEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                BookcaseToolWindow.ToolWindowFormClosingEvent -= value;
            }
        }

        /// <summary>
        /// Backing delegate for ToolWindowFormClosing. OnBookcaseClosing reads it directly.
        /// </summary>
        private static EventHandler ToolWindowFormClosingEvent;
    }
}
