/*
 * Presents a paged, tree-indexed stream in a legacy block model file as a flat array of T
 * elements. The constructor fetches the root page through VulcanLegacyReader. A page that is not a
 * tree node is taken as data page 0; a tree node is walked recursively to map stream page numbers
 * to file offsets. Read copies elements from the current page, loading pages on demand and filling
 * unmapped pages with the global value. Unless the stream is special, it also swaps stored default
 * values for the global value. Seek sets the position and Read advances it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy
{
    internal class VulcanBmfStream<T>
    {
        /// <summary>
        /// Marshalled size of T; each page's data area holds PageDataLengthBytes / ElementSize
        /// elements, so 8-byte elements get an eighth as many slots as bytes.
        /// </summary>
        private static readonly int ElementSize = Marshal.SizeOf(typeof(T));
        private static readonly int NumElementsPerPage = BMFPage.PageDataLengthBytes / ElementSize;

        private readonly T _defaultValue;
        private readonly T _globalValue;
        private readonly bool _isSpecial;
        private readonly VulcanLegacyReader _reader;
        private long _length;

        private readonly BMFPage _page = new BMFPage();
        private bool _pageIsDefault;

        private long _pos;
        /// <summary>
        /// long.MaxValue acts as "no page loaded", so the first Read always calls LoadPage.
        /// </summary>
        private long _currentPage = long.MaxValue;

        /// <summary>
        /// Stream page number to file offset of its data page; page numbers absent here read as all
        /// global value.
        /// </summary>
        private readonly Dictionary<long, long> _pageOffsets = new Dictionary<long, long>();

        public VulcanBmfStream(VulcanLegacyReader r, long rootLocation, T defaultValue, T globalValue, bool isSpecial, long streamLength = 0L)
        {
            _reader = r;
            _defaultValue = defaultValue;
            _globalValue = globalValue;
            _isSpecial = isSpecial;

            // A root location of zero leaves the map empty, so the length derived below is 0
            // unless streamLength is given.
            if (rootLocation != 0L)
            {
                BMFPage p = _reader.GetPage(rootLocation);
                if (p.Header.GetPageType() != VulcanDataType.TreeNode)
                {
                    _pageOffsets[0L] = rootLocation;
                    _page = p;
                    _pageIsDefault = false;
                }
                else
                {
                    BuildPageOffsetMapping(p, 0L);
                }
            }

            // A streamLength of 0 means the length is worked out from the last mapped page.
            // DetermineStreamLength gives a length of 0 when no page is mapped.
            if (streamLength == 0)
            {
                DetermineStreamLength();
            }
            else
            {
                _length = streamLength;
            }
        }

        public long GetLength()
        {
            return _length;
        }

        public long GetPos()
        {
            return _pos;
        }

        public void Seek(long elementNum)
        {
            _pos = elementNum;
        }

        public int Read(T[] buf, int numElements)
        {
            if (buf.Length < numElements)
                throw new ArgumentException("Buffer length less than the number of requested elements");

            // Splits the element position into page and slot; with 512 elements per page, position
            // 1300 gives page 2, slot 276.
            long pageNum = _pos / NumElementsPerPage;
            int elementNumInPage = (int)(_pos % NumElementsPerPage);
            int bufPos = 0;
            int elementsLeftToRead = numElements;
            // Stops at the stream length, so fewer than numElements may be filled; the return
            // value counts only the elements actually written.
            while (elementsLeftToRead != 0 && _pos < _length)
            {
                if (_currentPage != pageNum)
                {
                    LoadPage(pageNum);
                }

                // Each chunk is bounded by three limits: what the caller still wants, what is left
                // in this page, and what is left in the stream.
                int numElementsInPage = (int)Math.Min(Math.Min(elementsLeftToRead, NumElementsPerPage - elementNumInPage), (_length - _pos));

                // A page with no file offset holds no data, and every element in it reads as the
                // global value.
                if (_pageIsDefault)
                {
                    for (int i = 0; i < numElementsInPage; ++i)
                    {
                        buf[bufPos + i] = _globalValue;
                    }
                }
                else
                {
                    // The header length is added to skip the page header in DataBuf.
                    Buffer.BlockCopy(_page.DataBuf, ((elementNumInPage * ElementSize) + BMFPage.PageHeaderLengthBytes), buf, bufPos * ElementSize, numElementsInPage * ElementSize);
                    if (!_isSpecial)
                    {
                        // Replacement is skipped when the two values are equal, since it would
                        // change nothing.
                        if (!_defaultValue.Equals(_globalValue))
                        {
                            for (int i = 0; i < numElementsInPage; ++i)
                            {
                                if (buf[bufPos + i].Equals(_defaultValue))
                                {
                                    buf[bufPos + i] = _globalValue;
                                }
                            }
                        }
                    }
                }

                bufPos += numElementsInPage;
                elementNumInPage += numElementsInPage;
                elementsLeftToRead -= numElementsInPage;
                _pos += numElementsInPage;
                ++pageNum;
                // Every page after the first is read from slot 0.
                elementNumInPage = 0;
            }

            return numElements - elementsLeftToRead;
        }

        private void LoadPage(long pageNum)
        {
            // Nothing is read for an unmapped page; it is only flagged so Read writes the global
            // value.
            if (_pageOffsets.ContainsKey(pageNum))
            {
                _reader.GetPage(_pageOffsets[pageNum], _page);
                _pageIsDefault = false;
            }
            else
            {
                _pageIsDefault = true;
            }
            _currentPage = pageNum;
        }

        /// <summary>
        /// Each tree node holds 256 child offsets as longs, and zero marks an empty slot. At depth
        /// 1 the children are data pages placed at pageOffset + i. At greater depth each child
        /// covers 256^(depth-1) pages; for example, slot 2 of a depth-3 node starts at pageOffset +
        /// 131072. Children whose depth is not below the parent's are skipped, so the recursion
        /// only descends.
        /// </summary>
        private void BuildPageOffsetMapping(BMFPage page, long pageOffset = 0L)
        {

            BMFPage.PageHeader h = page.Header;
            if (h.GetPageType() != VulcanDataType.TreeNode)
            {
                return;
            }
            const int pageLen = 256;
            long[] tmpBuf = new long[pageLen];
            page.GetPageData(tmpBuf);
            if (page.Header.depth == 1)
            {
                for (long i = 0; i < tmpBuf.Length; i++)
                {
                    if (tmpBuf[i] != 0L)
                    {
                        _pageOffsets[pageOffset + i] = tmpBuf[i];
                    }
                }
            }
            else
            {
                long numLeavesPlusBranchesPerBranch = 1L;
                for (long i = 0; i < page.Header.depth - 1; ++i)
                {
                    numLeavesPlusBranchesPerBranch *= pageLen;
                }
                for (long i = 0; i < tmpBuf.Length; i++)
                {
                    if (tmpBuf[i] != 0L)
                    {
                        BMFPage child = _reader.GetPage(tmpBuf[i]);
                        if (child.Header.depth < page.Header.depth)
                        {
                            BuildPageOffsetMapping(child, pageOffset + (numLeavesPlusBranchesPerBranch * i));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Length is the highest mapped page times elements per page, plus that page's own element
        /// count from its header. For example, with 512 per page, last page 3 and 800 data bytes of
        /// 8-byte elements, the length is 3*512+100 = 1636. A count of zero is taken as a full
        /// page.
        /// </summary>
        private void DetermineStreamLength()
        {
            if (_pageOffsets.Count == 0)
            {
                _length = 0L;
                return;
            }
            long pageNum = _pageOffsets.Keys.Max();
            BMFPage page = _reader.GetPage(_pageOffsets[pageNum]);
            int elementsInFinalPage = page.Header.dataLength / ElementSize;
            if (elementsInFinalPage == 0)
            {
                elementsInFinalPage = NumElementsPerPage;
            }

            _length = (pageNum * NumElementsPerPage) + elementsInFinalPage;
        }
    }
}
