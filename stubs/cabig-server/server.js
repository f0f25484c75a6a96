// Stand-in for the caBIG dotNET service, which can't be had: answers the five methods the program
// calls over Hessian 1.0, computing each answer from concepts.json beside it. The values go through
// hessian.js; the call and reply envelopes are read and written here.
// Start: node server.js [port]   (127.0.0.1, port 8090 unless given; 0 picks a free one)
'use strict';
const http = require('http');
const hessian = require('hessian.js');
const data = require('./concepts.json');

const PATH = '/servlet/caBIG_dotNET.Service/';
const port = Number(process.argv[2] || 8090);

function find(type, table, key) {
  if (!Object.prototype.hasOwnProperty.call(table, key)) {
    throw new Error('No ' + type + ' with key ' + key);
  }
  return { $class: 'caBIG_dotNET.' + type, $: Object.assign({}, table[key]) };
}

const methods = {
  news: () => data.news,
  // One flat list: code, name, definition for each concept.
  get_AllConceptsAvailable: () => [].concat(...data.concepts.map((c) => [c.code, c.name, c.definition])),
  // The keys of the concept's domain object and data service.
  get_Concepts_caBIGDataService_caBIGDomainObject: (code) => {
    const concept = data.concepts.find((c) => c.code === code);
    if (!concept) {
      throw new Error('No concept with code ' + code);
    }
    return [concept.domainObject, concept.dataService];
  },
  get_caBIGDomainObject_fullName: (key) => find('caBIGDomainObject_fullName', data.domainObjects, key),
  get_caBIGDataService: (key) => find('caBIGDataService', data.dataServices, key),
};

// call ::= c 1 0 m b16 b8 name arg* z
function readCall(body) {
  if (body[0] !== 0x63 || body[3] !== 0x6d) {
    throw new Error('Not a Hessian 1.0 call');
  }
  const length = body.readUInt16BE(4);
  const decoder = new hessian.DecoderV1(body).position(6 + length);
  const args = [];
  while (body[decoder.position()] !== 0x7a) {
    args.push(decoder.read());
  }
  return { method: body.toString('utf8', 6, 6 + length), args };
}

http.createServer((req, res) => {
  const chunks = [];
  req.on('data', (chunk) => chunks.push(chunk));
  req.on('end', () => {
    if (req.method !== 'POST' || req.url !== PATH) {
      res.writeHead(404);
      res.end();
      return;
    }
    const encoder = new hessian.EncoderV1();
    let head = 'r\x01\x00';
    try {
      const call = readCall(Buffer.concat(chunks));
      console.log(call.method + '(' + call.args.map((a) => JSON.stringify(a)).join(', ') + ')');
      if (!Object.prototype.hasOwnProperty.call(methods, call.method)) {
        throw new Error('No such method: ' + call.method);
      }
      encoder.write(methods[call.method](...call.args));
    } catch (e) {
      // fault ::= f (string value)* ; the client throws with its message
      console.log('fault: ' + e.message);
      encoder.reset();
      encoder.writeString('code').writeString('ServiceException').writeString('message').writeString(e.message);
      head += 'f';
    }
    res.writeHead(200, { 'Content-Type': 'application/x-hessian' });
    res.end(Buffer.concat([Buffer.from(head, 'latin1'), encoder.get(), Buffer.from('z')]));
  });
}).listen(port, '127.0.0.1', function () {
  console.log('listening on http://127.0.0.1:' + this.address().port + PATH);
});
