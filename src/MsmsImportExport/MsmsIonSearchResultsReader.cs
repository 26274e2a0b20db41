/*
 * Base for readers that yield titled peptide search hits from a stream. The reader owns the
 * stream, and Dispose releases it through the standard dispose pattern.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace MsmsImportExport {
    abstract class MsmsIonSearchResultsReader : IDisposable {
        private readonly Stream stream;

        public abstract IEnumerable<TitledPeptideSearchHit> ReadHits();

        protected MsmsIonSearchResultsReader(Stream stream) {
            this.stream = stream;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                stream.Dispose();
            }
        }
    }
}
