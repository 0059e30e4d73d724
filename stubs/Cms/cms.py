#!/usr/bin/env python3
# 替身 (stand-in) for the two outside content systems that articles are sent to (python3 standard library only):
# - the "GZ" document API (admin/cms/AddNewsGZ, addFieldGZ, GetClas; settings Config/InCmsApi.config): form posts of
#   appKey, appSecret and paramsContent (JSON) to .../addDoc (stores the document, gives it a docCode), .../updateDocInfo
#   (replaces the document docCode), .../queryLogs (where AddNewsGZ sends its delete: drops docCode) and .../selClassify
#   (the catalogue held for the orgCode); answers {"result": "success", "datas": ...} or {"result": "fail", "msg": ...};
# - the news-site CMS (admin/CmsIntime; e_cmsset.posturl = any other path): a JSON post of an article signed with
#   sign = md5(date + ":" + newsid + key) (Mvccom.CmsPass); keeps the article under its newsid.
# State: the JSON file --data: {"appKey", "appSecret", "key", "classify": [{"orgCode", "classifyCode", ...}], "docs": {},
# "news": {}}, read at the start and rewritten after each post.   python3 stubs/Cms/cms.py --port 8091 --data run/cms.json
import argparse, hashlib, json, os, urllib.parse, uuid
from http.server import BaseHTTPRequestHandler, HTTPServer

ap = argparse.ArgumentParser()
ap.add_argument('--port', type=int, default=8091)
ap.add_argument('--data', default='cms.json')
args = ap.parse_args()
state = {'appKey': '', 'appSecret': '', 'key': '53bknet', 'classify': [], 'docs': {}, 'news': {}}
if os.path.exists(args.data):
    state.update(json.load(open(args.data, encoding='utf-8')))


def ok(datas):
    return {'result': 'success', 'datas': datas}


def api(method, form):
    if (form.get('appKey'), form.get('appSecret')) != (state['appKey'], state['appSecret']):
        return {'result': 'fail', 'msg': 'appKey or appSecret is wrong'}
    p = json.loads(form.get('paramsContent') or '{}')
    docs = state['docs']
    if method == 'selClassify':
        return ok([c for c in state['classify'] if c.get('orgCode') == p.get('orgCode')])
    if method == 'addDoc':
        p['docCode'] = uuid.uuid4().hex
        docs[p['docCode']] = p
        return ok({'docCode': p['docCode']})
    code = p.get('docCode') or form.get('docCode', '')
    if code not in docs:
        return {'result': 'fail', 'msg': 'no document ' + code}
    if method == 'updateDocInfo':
        docs[code] = p
    else:
        del docs[code]
    return ok({'docCode': code})


def news(n):
    if n.get('sign') != hashlib.md5((str(n.get('date')) + ':' + str(n.get('newsid')) + state['key']).encode()).hexdigest():
        return {'result': 'fail', 'msg': 'sign is wrong'}
    state['news'][str(n['newsid'])] = n
    return ok({'newsid': n['newsid']})


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length', 0))).decode('utf-8')
        method = self.path.split('?')[0].rsplit('/', 1)[-1]
        if method in ('addDoc', 'updateDocInfo', 'queryLogs', 'selClassify'):
            answer = api(method, dict(urllib.parse.parse_qsl(body)))
        else:
            answer = news(json.loads(body))
        with open(args.data, 'w', encoding='utf-8') as f:
            json.dump(state, f, ensure_ascii=False, indent=1)
        data = json.dumps(answer, ensure_ascii=False).encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', 'application/json;charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.send_header('Connection', 'close')
        self.end_headers()
        self.wfile.write(data)


server = HTTPServer(('127.0.0.1', args.port), Handler)
print('listening on 127.0.0.1:%d' % args.port, flush=True)
server.serve_forever()
